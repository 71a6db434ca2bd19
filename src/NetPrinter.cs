/*
 * Draws point-of-sale receipts and shift-handover slips with System.Drawing onto a PrintDocument
 * page sized for 58, 78 or 120 mm paper. Print(Ticket) stores the ticket in CurTicket, picks one
 * PrintPage handler by ticket.PaperSize and MDCType (herb-only, medicine-only or combined), sizes
 * a single page from the number of lines that handler will draw, and calls PrintDocument.Print.
 * TestPrint builds the same document from sample data and returns it without printing. Every
 * handler moves a startY cursor down the page in multiples of itemFont.Height and ends with
 * PrintBlank, so each precomputed page length must stay in step with its handler's line advances.
 * Print(WorkTicket) follows the same path through workTicket and PrintOverHand; the handlers read
 * ticket, fonts, pen and brush from fields, so the matching ticket field must be set before the
 * document prints.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using CalmeVik.GBMMS.Facade;
using CalmeVik.GBMMS.Windows.POS.PrintBase;
using CalmeVik.GBMMS.Common;

namespace CalmeVik.GBMMS.Windows.POS.Print
{
    /// <summary>
    /// State persists across calls: CurTicket and workTicket hold the data for the next page event,
    /// and the pen, brush and three fonts are created once per instance and reused by every
    /// handler. No handler sets e.HasMorePages, so each document is exactly one page, which is why
    /// the Print methods compute the whole paper length before printing.
    /// </summary>
    public class NetPrinter : PrintTicketBase
    {
        #region 字符串空间
        /// <summary>
        /// A 58mm herb detail row is drawn as two strings on the same Y: this one (index and name)
        /// at x=10 and ITEM_CHSCOUNT58 at x=120, which leaves the name about 110 units of width
        /// before the count column.
        /// </summary>
        private const string ITEM_CHSNAME58 = "{0}.{1}";
        /// <summary>
        /// Count, unit and Amount are joined without spaces; for SellCount 5, Unit "g" and Amount 1
        /// the text is "5g×1".
        /// </summary>
        private const string ITEM_CHSCOUNT58 = "{0}{1}×{2}";
        /// <summary>
        /// Summary line used when IsChsDetail is false: only the first herb row's Amount is
        /// printed, left-padded to 8 characters, so "3" becomes seven spaces then "3". The 78 and
        /// 120 variants differ only in the spaces before the number, which spread it across the
        /// wider paper.
        /// </summary>
        private const string CHSSTRING = "中药饮片       {0}剂";
        private const string CHSSTRING78 = "中药饮片              {0} 剂";
        private const string CHSSTRING120 = "中药饮片                           {0}  剂";
        /// <summary>
        /// Single-string herb entry for the multi-column layouts; the 78 and 120 forms are
        /// identical, so column spacing comes only from the x offsets in the handlers. ID 2,
        /// SellCount 10, Unit "g" and Amount 1 give "2.&lt;name&gt; 10g×1".
        /// </summary>
        private const string ITEM_CHS78 = "{0}.{1} {2}{3}×{4}";
        private const string ITEM_CHS120 = "{0}.{1} {2}{3}×{4}";

        /// <summary>
        /// The ...58 header and settlement formats are reused by the 78mm medicine and combined
        /// layouts; only the PadRight widths passed to them change with the paper.
        /// </summary>
        private const string CONSUMP_ID58 = "单号：{0}";
        /// <summary>
        /// First line of a medicine row: ID, a dot, the name, then a style-dependent third field,
        /// which is Standards for style 0, BatchNumber for style 1 and ProductionFactory for style
        /// 2; style 3 uses its own inline formats instead.
        /// </summary>
        private const string ITEM_NAME58 = "{0}.{1} {2}";
        /// <summary>
        /// Second line of a medicine row; {0} is an empty prefix in styles 0 and 2 and the
        /// formatted expiry date in style 1. Trace for style 0 on 58mm with SellCount 1, Unit 瓶,
        /// OutPrice and SUM "2.00": the padded parts "  1", " 瓶", "   2.00" and "     2.00" produce
        /// "   1 瓶×   2.00      2.00".
        /// </summary>
        private const string ITEM_COUNT58 = "{0} {1}{2}×{3} {4}";
        private const string DATE58 = "日期：{0}";
        /// <summary>
        /// Each settlement format takes two values; the handlers pad the first value on the right
        /// (8 characters on 58mm, 16 or 20 on 78mm) so the second label starts at the same
        /// character column on every settlement line.
        /// </summary>
        private const string SUM58 = "合计：{0}收银：{1}";
        private const string PAYWAY58 = "应收：{0}结算：{1}";
        private const string PAY58 = "实收：{0}找零：{1}";
        private const string FRACTION58 = "积分：{0}累计：{1}";
        /// <summary>
        /// Address and telephone footer lines, drawn between two dashed rules by every receipt
        /// handler.
        /// </summary>
        private const string ADDRESS = "地址：{0}";
        private const string TELE = "电话：{0}";
        private const string ROOT58 = "谢谢惠顾！祝您健康！";
        private const string ITEM_NAME78 = "{0}.{1}{2}{3}×{4}{5}";
        private const string SUM78 = "合计：{0}收银：{1}";
        private const string PAY78 = "实收：{0}找零：{1}";
        private const string PAYWAY78 = "应收：{0}结算：{1}";
        private const string FRACTION78 = "积分：{0}累计：{1}";
        /// <summary>
        /// Puts consumption ID, LoginID and print time on one line, so the 120mm layouts spend one
        /// header line where the narrower layouts spend two (date, then ID); this is why the 120mm
        /// page-length bases in Print are lower.
        /// </summary>
        private const string CONSUMP_ID120 = "单号：{0} 收银：{1} 日期：{2}";
        /// <summary>
        /// Folds the four narrower settlement lines into two: PAY120 takes the total (Sum or Pay),
        /// Pay, RealPay and Givesmall, and PAYWAY120 takes Fraction, SumFraction and PayWay, with
        /// each earlier value padded to 13 characters by the handlers.
        /// </summary>
        private const string PAY120 = "合计：{0}应收：{1}实收：{2}找零：{3}";
        private const string PAYWAY120 = "积分：{0}累计：{1}结算：{2}";
        
        /// <summary>
        /// Section subtotals used only by the combined layouts: SUMMDC after the medicine rows with
        /// MdcData.Sum and MdcData.Fraction, SUMMDCCHS after the herb rows with the MdcChsData
        /// values.
        /// </summary>
        private const string SUMMDC = "药品合计：{0}  积分：{1}";
        private const string SUMMDCCHS = "中药合计：{0} 积分：{1}";
        /// <summary>
        /// Herb-section consumption ID line for CommPrint120; the ID is padded to 20 characters, as
        /// in CONSUMP_ID120.
        /// </summary>
        private const string CONSUMP_ID_COMM120 = "单号：{0}";
        #endregion

        #region 私域打印(新)
        //空白行打印
        private void PrintBlank(int startY, PrintPageEventArgs e)
        {
            // startY is a copy, so the caller's cursor is not moved. Each of the PosEndBlank
            // iterations moves down one itemFont line and only the last one draws, so a count of
            // zero or less draws nothing. With itemFont.Height 12, startY 300 and PosEndBlank 3,
            // the dot lands at y=336.
            for (int i = 0; i < CurTicket.PosEndBlank; i++)
            {
                startY += itemFont.Height;
                if (i == CurTicket.PosEndBlank - 1)
                {
                    //打印"."使切纸刀能将后面多余空白行切掉
                    e.Graphics.DrawString(".", itemFont, bb, 10, startY);
                }
            }
        }

        #region 单个58毫米打印机小票
        /// <summary>
        /// Herb-only ticket for 58mm paper. Besides the title height it advances 19 itemFont lines
        /// of fixed header, rules, settlement and footer (counting each 3/2 step as 1.5), one line
        /// per herb row in detail mode, and PosEndBlank; Print budgets 20 so the last drawn line
        /// also has room below its top.
        /// </summary>
        private void ChsPrint58(object sender, PrintPageEventArgs e)
        {
            // 小票正文内容Y值起始点
            int startY = 0;

            // 指定虚线样式
            penLine.DashStyle = System.Drawing.Drawing2D.DashStyle.DashDotDot;

            // 小票标题
            StringFormat format = new StringFormat();
            // Centering only takes effect in the rectangle overloads used for Head, Title and the
            // three Root lines; every other DrawString here takes a point and is left-aligned at
            // x=10.
            format.Alignment = StringAlignment.Center;
            startY += itemFont.Height;
            // Rectangle width 230 matches the 58mm paper width computed in Print (58 / 25.2 * 100
            // = 230.16, truncated to 230); its height equals the current startY, which is at least
            // one item line here, so a single line fits.
            e.Graphics.DrawString(CurTicket.Head, itemFont, bb,
                new Rectangle(0, startY, 230, startY), format);
            startY += titleFont.Height;
            e.Graphics.DrawString(CurTicket.Title, titleFont, bb,
               new Rectangle(0, startY, 230, startY), format);

            // 小票正文清单标头
            startY += itemFont.Height * 2;
            // The date is DateTime.Now at the moment the page is drawn, not a time stored on the
            // ticket.
            e.Graphics.DrawString(string.Format(DATE58, DateTime.Now.ToString("yyyy.MM.dd HH:mm")),
                itemFont, bb, 10, startY);

            startY += itemFont.Height;
            e.Graphics.DrawString(string.Format(CONSUMP_ID58, CurTicket.MdcChsData.ConsumptionID),
                itemFont, bb, 10, startY);

            // Half-line gaps are computed as (itemFont.Height * 3) / 2 in integer arithmetic, so
            // an odd height rounds down: 13 gives 19, not 19.5.
            startY += itemFont.Height * 3 / 2;
            e.Graphics.DrawLine(penLine, new Point(10, startY), new Point(220, startY));

            //小票正文清单/药品材质化区域
            if (CurTicket.IsChsDetail)
            {
                // One printed line per herb row; the index/name string and the count string share
                // the Y set at the top of each iteration.
                foreach (DataGridViewRow _row in CurTicket.MdcChsData.Data.Rows)
                {
                    startY += itemFont.Height;
                    e.Graphics.DrawString(string.Format(ITEM_CHSNAME58,
                        _row.Cells["ID"].Value.ToString(),
                        _row.Cells["Name"].Value.ToString()
                                                ), itemFont, bb, 10, startY);

                    e.Graphics.DrawString(string.Format(ITEM_CHSCOUNT58,
                        _row.Cells["SellCount"].Value.ToString(),
                        _row.Cells["Unit"].Value.ToString(),
                        _row.Cells["Amount"].Value.ToString()
                        ), itemFont, bb, 120, startY);
                }
            }
            else
            {
                // Summary mode reads only Rows[0], so the grid must hold at least one row; on an
                // empty collection the indexer throws. Every cell read with .Value.ToString() must
                // also hold a non-null value.
                DataGridViewRow _row = CurTicket.MdcChsData.Data.Rows[0];

                startY += itemFont.Height;
                e.Graphics.DrawString(string.Format(CHSSTRING,
                     _row.Cells["Amount"].Value.ToString().PadLeft(8)
                    ), itemFont, bb, 10, startY);
            }
            // Dashed rule closing the herb list; it moves down 1.5 lines whether the list held one
            // summary line or many detail lines.
            startY += itemFont.Height * 3 / 2;
            e.Graphics.DrawLine(penLine, new Point(10, startY), new Point(220, startY));

            //结算区域
            startY += itemFont.Height;
            // Sum is padded to 8 characters so LoginID's label starts at the same column as the
            // labels on the next three lines, which pad Pay, RealPay and Fraction to the same
            // width.
            e.Graphics.DrawString(string.Format(SUM58, CurTicket.MdcChsData.Sum.PadRight(8, ' '), CurTicket.LoginID),
                itemFont, bb, 10, startY);
            startY += itemFont.Height;
            e.Graphics.DrawString(string.Format(PAYWAY58, CurTicket.Pay.PadRight(8, ' '), CurTicket.PayWay),
                itemFont, bb, 10, startY);
            startY += itemFont.Height;
            e.Graphics.DrawString(string.Format(PAY58, CurTicket.RealPay.PadRight(8, ' '), CurTicket.Givesmall),
                itemFont, bb, 10, startY);
            startY += itemFont.Height;
            e.Graphics.DrawString(string.Format(FRACTION58, CurTicket.MdcChsData.Fraction.PadRight(8, ' '),
                CurTicket.SumFraction), itemFont, bb, 10, startY);

            //药店广告区域
            startY += itemFont.Height * 3 / 2;
            e.Graphics.DrawLine(penLine, new Point(10, startY), new Point(220, startY));
            startY += itemFont.Height;
            e.Graphics.DrawString(string.Format(ADDRESS, CurTicket.Address), itemFont, bb, 10, startY);
            startY += itemFont.Height;
            e.Graphics.DrawString(string.Format(TELE, CurTicket.Telephone), itemFont, bb, 10, startY);
            startY += itemFont.Height * 3 / 2;
            e.Graphics.DrawLine(penLine, new Point(10, startY), new Point(220, startY));
            startY += itemFont.Height;
            // Three centered closing lines from the ticket; an empty string still takes a line
            // because startY advances regardless.
            e.Graphics.DrawString(CurTicket.Root1, itemFont, bb,
                new Rectangle(0, startY, 230, startY), format);
            startY += itemFont.Height;
            e.Graphics.DrawString(CurTicket.Root2, itemFont, bb,
                new Rectangle(0, startY, 230, startY), format);
            startY += itemFont.Height;
            e.Graphics.DrawString(CurTicket.Root3, itemFont, bb,
                new Rectangle(0, startY, 230, startY), format);
            //PrintBlank
            PrintBlank(startY, e);

        }
        #endregion


        #region 单个78毫米打印机小票
        /// <summary>
        /// Herb-only ticket for 78mm paper: the same sections as ChsPrint58 with rules to x=300 and
        /// 310-wide centered rectangles, but detail herbs are laid out two per printed line, so
        /// Print budgets GetLine(rows, 2) lines for them on top of a base of 20.
        /// </summary>
        private void ChsPrint78(object sender, PrintPageEventArgs e)
        {
            // 小票正文内容Y值起始点
            int startY = 0;

            // 指定虚线样式
            penLine.DashStyle = System.Drawing.Drawing2D.DashStyle.DashDotDot;

            // 小票标题
            StringFormat format = new StringFormat();
            format.Alignment = StringAlignment.Center;
            startY += itemFont.Height;
            e.Graphics.DrawString(CurTicket.Head, itemFont, bb,
                new Rectangle(0, startY, 310, startY), format);
            startY += titleFont.Height;
            e.Graphics.DrawString(CurTicket.Title, titleFont, bb,
               new Rectangle(0, startY, 310, startY), format);

            // 小票正文清单标头
            startY += itemFont.Height * 2;
            e.Graphics.DrawString(string.Format(DATE58, DateTime.Now.ToString("yyyy.MM.dd HH:mm")),
                itemFont, bb, 10, startY);

            startY += itemFont.Height;
            e.Graphics.DrawString(string.Format(CONSUMP_ID58, CurTicket.MdcChsData.ConsumptionID),
                itemFont, bb, 10, startY);

            startY += itemFont.Height * 3 / 2;
            e.Graphics.DrawLine(penLine, new Point(10, startY), new Point(300, startY));
            //小票正文清单/药品材质化区域
            if (CurTicket.IsChsDetail)
            {
                foreach (DataGridViewRow _row in CurTicket.MdcChsData.Data.Rows)
                {

                    // Column choice comes from the row's position in the collection: even
                    // positions advance startY and draw at x=10, odd positions reuse that Y at
                    // x=150. Five rows make positions 0, 2 and 4 the line starts, three lines in
                    // all, the same as GetLine(5, 2).
                    int existed = CurTicket.MdcChsData.Data.Rows.IndexOf(_row);
                    if (existed % 2 == 0)
                    {
                        startY += itemFont.Height;
                        e.Graphics.DrawString(string.Format(ITEM_CHS78,
                        _row.Cells["ID"].Value.ToString(),
                        _row.Cells["Name"].Value.ToString(),
                        _row.Cells["SellCount"].Value.ToString(),
                        _row.Cells["Unit"].Value.ToString(),
                        _row.Cells["Amount"].Value.ToString()
                                                ), itemFont, bb, 10, startY);
                    }
                    else
                    {
                        e.Graphics.DrawString(string.Format(ITEM_CHS78,
                        _row.Cells["ID"].Value.ToString(),
                        _row.Cells["Name"].Value.ToString(),
                        _row.Cells["SellCount"].Value.ToString(),
                        _row.Cells["Unit"].Value.ToString(),
                        _row.Cells["Amount"].Value.ToString()
                                                ), itemFont, bb, 150, startY);
                    }
                }
            }
            else
            {
                // Summary mode again needs at least one herb row, since only Rows[0] is read.
                DataGridViewRow _row = CurTicket.MdcChsData.Data.Rows[0];

                startY += itemFont.Height;
                e.Graphics.DrawString(string.Format(CHSSTRING78,
                     _row.Cells["Amount"].Value.ToString().PadLeft(8)
                    ), itemFont, bb, 10, startY);
            }
            startY += itemFont.Height * 3 / 2;
            e.Graphics.DrawLine(penLine, new Point(10, startY), new Point(300, startY));

            //结算区域
            startY += itemFont.Height;
            // 78mm pads the first settlement value to 20 characters instead of 8, pushing the
            // second label further right on the wider paper.
            e.Graphics.DrawString(string.Format(SUM78, CurTicket.MdcChsData.Sum.PadRight(20, ' '), CurTicket.LoginID),
                itemFont, bb, 10, startY);
            startY += itemFont.Height;
            e.Graphics.DrawString(string.Format(PAYWAY78, CurTicket.Pay.PadRight(20, ' '), CurTicket.PayWay),
                itemFont, bb, 10, startY);
            startY += itemFont.Height;
            e.Graphics.DrawString(string.Format(PAY78, CurTicket.RealPay.PadRight(20, ' '), CurTicket.Givesmall),
                itemFont, bb, 10, startY);
            startY += itemFont.Height;
            e.Graphics.DrawString(string.Format(FRACTION78, CurTicket.MdcChsData.Fraction.PadRight(20, ' '),
                CurTicket.SumFraction), itemFont, bb, 10, startY);

            //药店广告区域
            startY += itemFont.Height * 3 / 2;
            e.Graphics.DrawLine(penLine, new Point(10, startY), new Point(300, startY));
            startY += itemFont.Height;
            e.Graphics.DrawString(string.Format(ADDRESS, CurTicket.Address), itemFont, bb, 10, startY);
            startY += itemFont.Height;
            e.Graphics.DrawString(string.Format(TELE, CurTicket.Telephone), itemFont, bb, 10, startY);
            startY += itemFont.Height * 3 / 2;
            e.Graphics.DrawLine(penLine, new Point(10, startY), new Point(300, startY));
            startY += itemFont.Height;
            e.Graphics.DrawString(CurTicket.Root1, itemFont, bb,
                new Rectangle(0, startY, 310, startY), format);
            startY += itemFont.Height;
            e.Graphics.DrawString(CurTicket.Root2, itemFont, bb,
                new Rectangle(0, startY, 310, startY), format);
            startY += itemFont.Height;
            e.Graphics.DrawString(CurTicket.Root3, itemFont, bb,
                new Rectangle(0, startY, 310, startY), format);

            PrintBlank(startY, e);
        }
        #endregion
        #region 单个120毫米打印机小票
        /// <summary>
        /// Herb-only ticket for 120mm paper: title area as before, then one combined
        /// ID/cashier/date line, four herbs per printed line and two settlement lines. Its fixed
        /// advances total 16 itemFont lines plus the title, so Print budgets 17 + PosEndBlank +
        /// GetLine(rows, 4).
        /// </summary>
        private void ChsPrint120(object sender, PrintPageEventArgs e)
        {
            // 小票正文内容Y值起始点
            int startY = 0;

            // 指定虚线样式
            penLine.DashStyle = System.Drawing.Drawing2D.DashStyle.DashDotDot;

            // 小票标题
            StringFormat format = new StringFormat();
            format.Alignment = StringAlignment.Center;
            startY += itemFont.Height;
            // 476 matches the 120mm paper width computed in Print: 120 / 25.2 * 100 = 476.19,
            // truncated.
            e.Graphics.DrawString(CurTicket.Head, itemFont, bb,
                new Rectangle(0, startY, 476, startY), format);
            startY += titleFont.Height;
            e.Graphics.DrawString(CurTicket.Title, titleFont, bb,
               new Rectangle(0, startY, 476, startY), format);

            // 小票正文清单标头
            startY += itemFont.Height * 2;
            // ConsumptionID is padded to 20 and LoginID to 3 characters so the labels after them
            // keep their column for values up to those lengths; longer values push them right,
            // because PadRight never truncates.
            e.Graphics.DrawString(string.Format(CONSUMP_ID120,
                CurTicket.MdcChsData.ConsumptionID.PadRight(20), CurTicket.LoginID.PadRight(3),
                DateTime.Now.ToString("yyyy.MM.dd HH:mm")),
                itemFont, bb, 10, startY);

            startY += itemFont.Height * 3 / 2;
            e.Graphics.DrawLine(penLine, new Point(10, startY), new Point(466, startY));

            //小票正文清单/药品材质化区域
            if (CurTicket.IsChsDetail)
            {
                foreach (DataGridViewRow _row in CurTicket.MdcChsData.Data.Rows)
                {
                    // Position modulo 4 picks the column at x=10, 115, 230 or 345, and only column
                    // 0 moves down a line. Six rows fill positions 0–3 on the first line and 4–5
                    // on the second, matching GetLine(6, 4) = 2.
                    int existed = CurTicket.MdcChsData.Data.Rows.IndexOf(_row);
                    switch (existed % 4)
                    {
                        case 0:

                            startY += itemFont.Height;
                            e.Graphics.DrawString(string.Format(ITEM_CHS120,
                            _row.Cells["ID"].Value.ToString(),
                            _row.Cells["Name"].Value.ToString(),
                            _row.Cells["SellCount"].Value.ToString(),
                            _row.Cells["Unit"].Value.ToString(),
                            _row.Cells["Amount"].Value.ToString()
                                                    ), itemFont, bb, 10, startY);
                            break;
                        case 1:

                            e.Graphics.DrawString(string.Format(ITEM_CHS120,
                            _row.Cells["ID"].Value.ToString(),
                            _row.Cells["Name"].Value.ToString(),
                            _row.Cells["SellCount"].Value.ToString(),
                            _row.Cells["Unit"].Value.ToString(),
                            _row.Cells["Amount"].Value.ToString()
                                                    ), itemFont, bb, 115, startY);
                            break;
                        case 2:

                            e.Graphics.DrawString(string.Format(ITEM_CHS120,
                            _row.Cells["ID"].Value.ToString(),
                            _row.Cells["Name"].Value.ToString(),
                            _row.Cells["SellCount"].Value.ToString(),
                            _row.Cells["Unit"].Value.ToString(),
                            _row.Cells["Amount"].Value.ToString()
                                                    ), itemFont, bb, 230, startY);
                            break;
                        case 3:

                            e.Graphics.DrawString(string.Format(ITEM_CHS120,
                            _row.Cells["ID"].Value.ToString(),
                            _row.Cells["Name"].Value.ToString(),
                            _row.Cells["SellCount"].Value.ToString(),
                            _row.Cells["Unit"].Value.ToString(),
                            _row.Cells["Amount"].Value.ToString()
                                                    ), itemFont, bb, 345, startY);
                            break;
                    }
                }
            }
            else
            {
                DataGridViewRow _row = CurTicket.MdcChsData.Data.Rows[0];

                startY += itemFont.Height;
                e.Graphics.DrawString(string.Format(CHSSTRING120,
                     _row.Cells["Amount"].Value.ToString().PadLeft(8)
                    ), itemFont, bb, 10, startY);
            }
            startY += itemFont.Height * 3 / 2;
            e.Graphics.DrawLine(penLine, new Point(10, startY), new Point(466, startY));

            //结算区域
            startY += itemFont.Height;
            // Sum, Pay and RealPay are each padded to 13 characters so the four labels fall at
            // fixed columns; Givesmall comes last and is not padded.
            e.Graphics.DrawString(string.Format(PAY120, CurTicket.MdcChsData.Sum.PadRight(13, ' '),
                CurTicket.Pay.PadRight(13, ' '), CurTicket.RealPay.PadRight(13, ' '),
                CurTicket.Givesmall), itemFont, bb, 10, startY);
            startY += itemFont.Height;
            // Second 120mm settlement line: Fraction and SumFraction padded to 13, PayWay last.
            e.Graphics.DrawString(string.Format(PAYWAY120, CurTicket.MdcChsData.Fraction.PadRight(13, ' '),
                CurTicket.SumFraction.PadRight(13, ' '), CurTicket.PayWay)
                , itemFont, bb, 10, startY);

            //药店广告区域
            startY += itemFont.Height * 3 / 2;
            e.Graphics.DrawLine(penLine, new Point(10, startY), new Point(466, startY));
            startY += itemFont.Height;
            e.Graphics.DrawString(string.Format(ADDRESS, CurTicket.Address), itemFont, bb, 10, startY);
            startY += itemFont.Height;
            e.Graphics.DrawString(string.Format(TELE, CurTicket.Telephone), itemFont, bb, 10, startY);
            startY += itemFont.Height * 3 / 2;
            e.Graphics.DrawLine(penLine, new Point(10, startY), new Point(466, startY));
            startY += itemFont.Height;
            e.Graphics.DrawString(CurTicket.Root1, itemFont, bb,
                new Rectangle(0, startY, 476, startY), format);
            startY += itemFont.Height;
            e.Graphics.DrawString(CurTicket.Root2, itemFont, bb,
                new Rectangle(0, startY, 476, startY), format);
            startY += itemFont.Height;
            e.Graphics.DrawString(CurTicket.Root3, itemFont, bb,
                new Rectangle(0, startY, 476, startY), format);

            PrintBlank(startY, e);
        }

        #endregion
        /// <summary>
        /// 58毫米单个打印药品小票
        /// </summary>        
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Print58(object sender, PrintPageEventArgs e)
        {
            // 小票正文内容Y值起始点
            int startY = 0;

            // 指定虚线样式
            penLine.DashStyle = System.Drawing.Drawing2D.DashStyle.DashDotDot;

            // 小票标题
            StringFormat format = new StringFormat();
            // Medicine-only ticket for 58mm. MdcData.Style picks the row layout: styles 0–2 draw
            // two lines per row, style 3 draws a bold header once plus three lines per row. Fixed
            // advances total 19 itemFont lines, so Print budgets 20 + 2 per row, or 21 + 3 per row
            // for style 3.
            format.Alignment = StringAlignment.Center;
            startY += itemFont.Height;
            e.Graphics.DrawString(CurTicket.Head, itemFont, bb,
                new Rectangle(0, startY, 230, startY), format);
            startY += titleFont.Height;
            e.Graphics.DrawString(CurTicket.Title, titleFont, bb,
               new Rectangle(0, startY, 230, startY), format);

            // 小票正文清单标头
            startY += itemFont.Height * 2;
            e.Graphics.DrawString(string.Format(DATE58, DateTime.Now.ToString("yyyy.MM.dd HH:mm")),
                itemFont, bb, 10, startY);

            startY += itemFont.Height;
            e.Graphics.DrawString(string.Format(CONSUMP_ID58, CurTicket.MdcData.ConsumptionID),
                itemFont, bb, 10, startY);

            startY += itemFont.Height * 3 / 2;
            e.Graphics.DrawLine(penLine, new Point(10, startY), new Point(220, startY));

            //小票打印样式4
            if (CurTicket.MdcData.Style == 3)
            {
                // Bold column header for style 3 with the name label padded to 12 and the quantity
                // label to 6 characters; it is the extra line in Print's style 3 budget.
                startY += itemFont.Height;
                e.Graphics.DrawString(string.Format("{0}{1}{2}", "名称".PadRight(12, ' '),
                "数量".PadRight(6, ' '), "金额"), itemFontB, bb, 10, startY);
            }

            //小票正文清单/药品材质化区域
            foreach (DataGridViewRow _row in CurTicket.MdcData.Data.Rows)
            {
                // validity stays empty unless EffectiveDate holds a non-null, non-empty value that
                // converts to a date after 2000-01-01; styles 1 and 3 print it.
                String validity = "";
                if (_row.Cells["EffectiveDate"].Value != null && !_row.Cells["EffectiveDate"].Value.Equals(""))
                {
                    // Convert.ToDateTime throws a FormatException for text that is not a date,
                    // which aborts the page; a DateTime cell value passes through unchanged.
                    DateTime effectiveDate = Convert.ToDateTime(_row.Cells["EffectiveDate"].Value);
                    // Dates on or before 2000-01-01 count as no date and print blank; "2014-6-8"
                    // becomes "2014.06.08".
                    if (effectiveDate > DateTime.Parse("2000-1-1"))
                        validity = effectiveDate.ToString("yyyy.MM.dd");
                }

                // Every row starts with this one-line advance, and each style adds its own further
                // lines below.
                startY += itemFont.Height;
                // A Style value outside 0–3 matches no case; that row then draws nothing but has
                // already advanced one line.
                switch (CurTicket.MdcData.Style)
                {
                    case 0://样式1
                        // Style 0 shows Standards after the name on the first line.
                        e.Graphics.DrawString(string.Format(ITEM_NAME58,
                        _row.Cells["ID"].Value.ToString(),
                        _row.Cells["Name"].Value.ToString(),
                        _row.Cells["Standards"].Value.ToString()
                        ), itemFont, bb, 10, startY);
                        startY += itemFont.Height;
                        // The second line starts at x=20, indented under the name; with an empty
                        // prefix the padded count begins the text.
                        e.Graphics.DrawString(string.Format(ITEM_COUNT58, "",
                        _row.Cells["SellCount"].Value.ToString().PadLeft(3, ' '),
                        _row.Cells["Unit"].Value.ToString().PadLeft(2, ' '),
                        _row.Cells["OutPrice"].Value.ToString().PadLeft(7, ' '),
                        _row.Cells["SUM"].Value.ToString().PadLeft(9, ' '), ""),
                        itemFont, bb, 20, startY);
                        break;
                    case 1://样式2
                        // Style 1 pads the name to 10 characters before appending BatchNumber.
                        e.Graphics.DrawString(string.Format(ITEM_NAME58,
                        _row.Cells["ID"].Value.ToString(),
                        _row.Cells["Name"].Value.ToString().PadRight(10, ' '),
                        _row.Cells["BatchNumber"].Value.ToString()
                        ), itemFont, bb, 10, startY);
                        startY += itemFont.Height;
                        // Style 1 leads the second line with the expiry date: SellCount 1, Unit 瓶,
                        // OutPrice "2.00" and SUM "2.00" with validity "2014.06.08" give
                        // "2014.06.08 1瓶×2.00    2.00".
                        e.Graphics.DrawString(string.Format(ITEM_COUNT58, validity,
                                               _row.Cells["SellCount"].Value.ToString(),
                                               _row.Cells["Unit"].Value.ToString(),
                                               _row.Cells["OutPrice"].Value.ToString(),
                                               _row.Cells["SUM"].Value.ToString().PadLeft(7, ' ')),
                                            itemFont, bb, 10, startY);
                        break;
                    case 2://样式3
                        e.Graphics.DrawString(string.Format(ITEM_NAME58,
                        _row.Cells["ID"].Value.ToString(),
                        _row.Cells["Name"].Value.ToString(),
                        _row.Cells["ProductionFactory"].Value.ToString()
                        ), itemFont, bb, 10, startY);
                        startY += itemFont.Height;
                        e.Graphics.DrawString(string.Format(ITEM_COUNT58, "",
                        _row.Cells["SellCount"].Value.ToString().PadLeft(3, ' '),
                        _row.Cells["Unit"].Value.ToString().PadLeft(1, ' '),
                        _row.Cells["OutPrice"].Value.ToString().PadLeft(6, ' '),
                        _row.Cells["SUM"].Value.ToString().PadLeft(7, ' '),
                        _row.Cells["BatchNumber"].Value.ToString().PadRight(10, ' ')),
                        itemFont, bb, 10, startY);
                        break;
                    case 3://样式4
                        // Style 3 spends three lines per row (name, count with unit and sum; then
                        // batch and expiry; then factory and standards), which is why Print
                        // multiplies the row count by 3 for 58mm style 3. The widths passed here
                        // are 12 for the name, 4 for count plus unit and 8 for the sum.
                        e.Graphics.DrawString(string.Format("{0}.{1}{2}{3}",
                        _row.Cells["ID"].Value.ToString(),
                        Tool.PadRightFaxed(_row.Cells["Name"].Value.ToString(), 12, ' '),
                        Tool.PadLeftString(_row.Cells["SellCount"].Value.ToString()
                        + _row.Cells["Unit"].Value.ToString(), 4, ' '),
                         Tool.PadLeftString(_row.Cells["SUM"].Value.ToString(), 8, ' ')
                         ), itemFont, bb, 10, startY);
                        startY += itemFont.Height;
                        // The batch number is given width 9 on this line in Print58; CommPrint58
                        // passes 8 for the same field.
                        e.Graphics.DrawString(string.Format("批号{0}效期{1}",
                        Tool.PadRightFaxed(_row.Cells["BatchNumber"].Value.ToString(), 9, ' '),
                        Tool.PadRightString(validity.ToString(), 10, ' ')
                        ), itemFont, bb, 10, startY);
                        startY += itemFont.Height;
                        // Third style 3 line: factory at width 16 and standards at width 10,
                        // separated by one space.
                        e.Graphics.DrawString(string.Format("{0} {1}",
                        Tool.PadRightFaxed(_row.Cells["ProductionFactory"].Value.ToString(), 16, ' '),
                        Tool.PadRightFaxed(_row.Cells["Standards"].Value.ToString(), 10, ' ')
                        ), itemFont, bb, 10, startY);
                        break;
                }
            }

            //结算区域
            startY += itemFont.Height * 3 / 2;
            e.Graphics.DrawLine(penLine, new Point(10, startY), new Point(220, startY));
            startY += itemFont.Height;
            // From here the settlement and footer follow ChsPrint58 but read Sum and Fraction from
            // MdcData instead of MdcChsData.
            e.Graphics.DrawString(string.Format(SUM58, CurTicket.MdcData.Sum.PadRight(8, ' '),
                CurTicket.LoginID), itemFont, bb, 10, startY);

            startY += itemFont.Height;
            e.Graphics.DrawString(string.Format(PAYWAY58, CurTicket.Pay.PadRight(8, ' '),
                CurTicket.PayWay), itemFont, bb, 10, startY);

            startY += itemFont.Height;
            e.Graphics.DrawString(string.Format(PAY58, CurTicket.RealPay.PadRight(8, ' '),
                CurTicket.Givesmall), itemFont, bb, 10, startY);

            startY += itemFont.Height;
            e.Graphics.DrawString(string.Format(FRACTION58, CurTicket.MdcData.Fraction.PadRight(8, ' '),
                CurTicket.SumFraction), itemFont, bb, 10, startY);

            //药店广告区域
            startY += itemFont.Height * 3 / 2;
            e.Graphics.DrawLine(penLine, new Point(10, startY), new Point(220, startY));
            startY += itemFont.Height;
            e.Graphics.DrawString(string.Format(ADDRESS, CurTicket.Address), itemFont, bb, 10, startY);
            startY += itemFont.Height;
            e.Graphics.DrawString(string.Format(TELE, CurTicket.Telephone), itemFont, bb, 10, startY);
            startY += itemFont.Height * 3 / 2;
            e.Graphics.DrawLine(penLine, new Point(10, startY), new Point(220, startY));
            startY += itemFont.Height;
            e.Graphics.DrawString(CurTicket.Root1, itemFont, bb,
                new Rectangle(0, startY, 230, startY), format);
            startY += itemFont.Height;
            e.Graphics.DrawString(CurTicket.Root2, itemFont, bb,
                new Rectangle(0, startY, 230, startY), format);
            startY += itemFont.Height;
            e.Graphics.DrawString(CurTicket.Root3, itemFont, bb,
                new Rectangle(0, startY, 230, startY), format);
            PrintBlank(startY, e);
        }

        /// <summary>
        /// 78毫米单个打印药品小票
        /// </summary>        
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Print78(object sender, PrintPageEventArgs e)
        {
            // 小票正文内容Y值起始点
            int startY = 0;

            // 指定虚线样式
            penLine.DashStyle = System.Drawing.Drawing2D.DashStyle.DashDotDot;

            // 小票标题
            StringFormat format = new StringFormat();
            // Medicine-only ticket for 78mm. Unlike Print58, style 3 uses two lines per row (name,
            // standards, quantity and sum; then factory, batch and expiry), so every style costs
            // two lines and Print budgets 20 + 2 per row, or 21 with the style 3 header.
            format.Alignment = StringAlignment.Center;
            startY += itemFont.Height;
            e.Graphics.DrawString(CurTicket.Head, itemFont, bb,
                new Rectangle(0, startY, 310, startY), format);
            startY += titleFont.Height;
            e.Graphics.DrawString(CurTicket.Title, titleFont, bb,
               new Rectangle(0, startY, 310, startY), format);

            // 小票正文清单标头
            startY += itemFont.Height * 2;
            e.Graphics.DrawString(string.Format(DATE58, DateTime.Now.ToString("yyyy.MM.dd HH:mm")),
                itemFont, bb, 10, startY);

            startY += itemFont.Height;
            e.Graphics.DrawString(string.Format(CONSUMP_ID58, CurTicket.MdcData.ConsumptionID),
                itemFont, bb, 10, startY);

            startY += itemFont.Height * 3 / 2;
            e.Graphics.DrawLine(penLine, new Point(10, startY), new Point(300, startY));

            //小票打印样式4
            if (CurTicket.MdcData.Style == 3)
            {
                startY += itemFont.Height;
                // Header widths are 16, 10 and 8 characters for the name, standards and quantity
                // labels; the style 3 rows pad the name to 16 and standards to 12.
                e.Graphics.DrawString(string.Format("{0}{1}{2}{3}", "名称".PadRight(16, ' '),
                    "规格".PadRight(10, ' '), "数量".PadRight(8, ' '), "金额"),
                       itemFontB, bb, 10, startY);
            }
            //小票正文清单/药品材质化区域
            foreach (DataGridViewRow _row in CurTicket.MdcData.Data.Rows)
            {
                String validity = "";
                if (_row.Cells["EffectiveDate"].Value != null && !_row.Cells["EffectiveDate"].Value.Equals(""))
                {
                    DateTime effectiveDate = Convert.ToDateTime(_row.Cells["EffectiveDate"].Value);
                    if (effectiveDate > DateTime.Parse("2000-1-1"))
                        validity = effectiveDate.ToString("yyyy.MM.dd");
                }
                startY += itemFont.Height;
                switch (CurTicket.MdcData.Style)
                {
                    case 0://样式1
                        // Style 0 pads Standards to 8 characters here, which the 58mm layout does
                        // not.
                        e.Graphics.DrawString(string.Format(ITEM_NAME58,
                        _row.Cells["ID"].Value.ToString(),
                        _row.Cells["Name"].Value.ToString(),
                        _row.Cells["Standards"].Value.ToString().PadRight(8, ' ')
                        ), itemFont, bb, 10, startY);
                        startY += itemFont.Height;
                        e.Graphics.DrawString(string.Format(ITEM_COUNT58, "",
                        _row.Cells["SellCount"].Value.ToString().PadLeft(3, ' '),
                        _row.Cells["Unit"].Value.ToString().PadLeft(1, ' '),
                        _row.Cells["OutPrice"].Value.ToString().PadLeft(6, ' '),
                        _row.Cells["SUM"].Value.ToString().PadLeft(7, ' '), " "),
                        itemFont, bb, 20, startY);
                        break;
                    case 1://样式2
                        e.Graphics.DrawString(string.Format(ITEM_NAME58,
                        _row.Cells["ID"].Value.ToString(),
                        _row.Cells["Name"].Value.ToString().PadRight(12, ' '),
                        _row.Cells["BatchNumber"].Value.ToString()
                        ), itemFont, bb, 10, startY);
                        startY += itemFont.Height;
                        // Style 1's second line: expiry prefix, then count padded to 3, unit to 2,
                        // price to 7 and sum to 8, starting at x=20.
                        e.Graphics.DrawString(string.Format(ITEM_COUNT58, validity,
                        _row.Cells["SellCount"].Value.ToString().PadLeft(3, ' '),
                        _row.Cells["Unit"].Value.ToString().PadLeft(2, ' '),
                        _row.Cells["OutPrice"].Value.ToString().PadLeft(7, ' '),
                        _row.Cells["SUM"].Value.ToString().PadLeft(8, ' '),
                         _row.Cells["BatchNumber"].Value.ToString().PadRight(12, ' ')),
                        itemFont, bb, 20, startY);
                        break;
                    case 2://样式3
                        e.Graphics.DrawString(string.Format(ITEM_NAME58,
                        _row.Cells["ID"].Value.ToString(),
                        _row.Cells["Name"].Value.ToString(),
                        _row.Cells["ProductionFactory"].Value.ToString()
                        ), itemFont, bb, 10, startY);
                        startY += itemFont.Height;
                        e.Graphics.DrawString(string.Format(ITEM_COUNT58, "",
                        _row.Cells["SellCount"].Value.ToString().PadLeft(3, ' '),
                        _row.Cells["Unit"].Value.ToString().PadLeft(2, ' '),
                        _row.Cells["OutPrice"].Value.ToString().PadLeft(7, ' '),
                        _row.Cells["SUM"].Value.ToString().PadLeft(8, ' '),
                         _row.Cells["BatchNumber"].Value.ToString().PadRight(12, ' ')),
                        itemFont, bb, 20, startY);
                        break;
                    case 3://样式4
                        // Five fields on one line: ID, name (16), standards (12), count plus unit
                        // (4) and sum (10).
                        e.Graphics.DrawString(string.Format("{0}.{1}{2}{3}{4}",
                        _row.Cells["ID"].Value.ToString(),
                        Tool.PadRightString(_row.Cells["Name"].Value.ToString(), 16, ' '),
                        Tool.PadRightFaxed(_row.Cells["Standards"].Value.ToString(), 12, ' '),
                        Tool.PadLeftString(_row.Cells["SellCount"].Value.ToString()
                        + _row.Cells["Unit"].Value.ToString(), 4, ' '),
                        Tool.PadLeftString(_row.Cells["SUM"].Value.ToString(), 10, ' ')
                        ), itemFont, bb, 10, startY);
                        startY += itemFont.Height;
                        // The leading space indents the second style 3 line; factory, batch and
                        // expiry take 16, 10 and 10 characters.
                        e.Graphics.DrawString(string.Format(" {0} {1} {2}",
                        Tool.PadRightString(_row.Cells["ProductionFactory"].Value.ToString(), 16, ' '),
                        Tool.PadRightString(_row.Cells["BatchNumber"].Value.ToString(), 10, ' '),
                        Tool.PadRightString(validity.ToString(), 10, ' ')
                        ), itemFont, bb, 10, startY);
                        break;
                }
            }
            //结算区域
            startY += itemFont.Height * 3 / 2;
            e.Graphics.DrawLine(penLine, new Point(10, startY), new Point(300, startY));
            startY += itemFont.Height;
            // 78mm medicine settlement pads the first values to 16 characters, while ChsPrint78
            // pads the same fields to 20.
            e.Graphics.DrawString(string.Format(SUM58, CurTicket.MdcData.Sum.PadRight(16, ' '),
                CurTicket.LoginID), itemFont, bb, 10, startY);

            startY += itemFont.Height;
            e.Graphics.DrawString(string.Format(PAYWAY58, CurTicket.Pay.PadRight(16, ' '),
                CurTicket.PayWay), itemFont, bb, 10, startY);

            startY += itemFont.Height;
            e.Graphics.DrawString(string.Format(PAY58, CurTicket.RealPay.PadRight(16, ' '),
                CurTicket.Givesmall), itemFont, bb, 10, startY);

            startY += itemFont.Height;
            e.Graphics.DrawString(string.Format(FRACTION58, CurTicket.MdcData.Fraction.PadRight(16, ' '),
                CurTicket.SumFraction), itemFont, bb, 10, startY);

            //药店广告区域
            startY += itemFont.Height * 3 / 2;
            e.Graphics.DrawLine(penLine, new Point(10, startY), new Point(300, startY));
            startY += itemFont.Height;
            e.Graphics.DrawString(string.Format(ADDRESS, CurTicket.Address), itemFont, bb, 10, startY);
            startY += itemFont.Height;
            e.Graphics.DrawString(string.Format(TELE, CurTicket.Telephone), itemFont, bb, 10, startY);
            startY += itemFont.Height * 3 / 2;
            e.Graphics.DrawLine(penLine, new Point(10, startY), new Point(300, startY));
            startY += itemFont.Height;
            e.Graphics.DrawString(CurTicket.Root1, itemFont, bb,
                new Rectangle(0, startY, 310, startY), format);
            startY += itemFont.Height;
            e.Graphics.DrawString(CurTicket.Root2, itemFont, bb,
                new Rectangle(0, startY, 310, startY), format);
            startY += itemFont.Height;
            e.Graphics.DrawString(CurTicket.Root3, itemFont, bb,
                new Rectangle(0, startY, 310, startY), format);
            PrintBlank(startY, e);
        }
        /// <summary>
        /// 120单个打印药品小票
        /// </summary>        
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Print120(object sender, PrintPageEventArgs e)
        {
            // 小票正文内容Y值起始点
            int startY = 0;

            // 指定虚线样式
            penLine.DashStyle = System.Drawing.Drawing2D.DashStyle.DashDotDot;

            // 小票标题
            StringFormat format = new StringFormat();
            // Medicine-only ticket for 120mm. Styles 0–2 draw the figures on the name's line at a
            // fixed x, so they cost one line per row; style 3 costs two lines per row plus a
            // header. Fixed advances total 16 lines, giving Print's 17 + rows or 18 + 2 × rows.
            format.Alignment = StringAlignment.Center;
            startY += itemFont.Height;
            e.Graphics.DrawString(CurTicket.Head, itemFont, bb,
                new Rectangle(0, startY, 476, startY), format);
            startY += titleFont.Height;
            e.Graphics.DrawString(CurTicket.Title, titleFont, bb,
               new Rectangle(0, startY, 476, startY), format);

            // 小票正文清单标头
            startY += itemFont.Height * 2;
            // Header reads ConsumptionID from MdcData; cashier and print time share the line.
            e.Graphics.DrawString(string.Format(CONSUMP_ID120,
                CurTicket.MdcData.ConsumptionID.PadRight(20), CurTicket.LoginID.PadRight(3),
                DateTime.Now.ToString("yyyy.MM.dd HH:mm")),
                itemFont, bb, 10, startY);

            startY += itemFont.Height * 3 / 2;
            e.Graphics.DrawLine(penLine, new Point(10, startY), new Point(466, startY));

            //小票打印样式4
            if (CurTicket.MdcData.Style == 3)
            {
                startY += itemFont.Height;
                // In this header the amount label is padded on the left to 10, so it ends at the
                // right edge of its column, unlike the narrower headers.
                e.Graphics.DrawString(string.Format("{0}{1}{2}{3}", "名称".PadRight(22, ' '),
                    "规格".PadRight(18, ' '), "数量".PadRight(12, ' '), "金额".PadLeft(10, ' ')),
                       itemFontB, bb, 10, startY);
            }
            //小票正文清单/药品材质化区域
            foreach (DataGridViewRow _row in CurTicket.MdcData.Data.Rows)
            {
                String validity = "";
                if (_row.Cells["EffectiveDate"].Value != null && !_row.Cells["EffectiveDate"].Value.Equals(""))
                {
                    DateTime effectiveDate = Convert.ToDateTime(_row.Cells["EffectiveDate"].Value);
                    if (effectiveDate > DateTime.Parse("2000-1-1"))
                        validity = effectiveDate.ToString("yyyy.MM.dd");
                }
                startY += itemFont.Height;
                switch (CurTicket.MdcData.Style)
                {
                    case 0://样式1
                        e.Graphics.DrawString(string.Format(ITEM_NAME58,
                        _row.Cells["ID"].Value.ToString(),
                        _row.Cells["Name"].Value.ToString(),
                        _row.Cells["Standards"].Value.ToString()
                        ), itemFont, bb, 10, startY);
                        // No startY advance before this call: the figures share the name's line,
                        // starting at x=300 for style 0, 240 for style 1 and 250 for style 2.
                        e.Graphics.DrawString(string.Format(ITEM_COUNT58, "",
                        _row.Cells["SellCount"].Value.ToString().PadLeft(3, ' '),
                        _row.Cells["Unit"].Value.ToString().PadLeft(2, ' '),
                        _row.Cells["OutPrice"].Value.ToString().PadLeft(6, ' '),
                        _row.Cells["SUM"].Value.ToString().PadLeft(7, ' '), ""),
                        itemFont, bb, 300, startY);
                        break;
                    case 1://样式2
                        e.Graphics.DrawString(string.Format(ITEM_NAME58,
                        _row.Cells["ID"].Value.ToString(),
                        _row.Cells["Name"].Value.ToString(),
                        _row.Cells["BatchNumber"].Value.ToString()
                        ), itemFont, bb, 10, startY);
                        // Style 1 puts the expiry date first in the figures block, on the same
                        // line as name and batch number.
                        e.Graphics.DrawString(string.Format(ITEM_COUNT58, validity,
                        _row.Cells["SellCount"].Value.ToString().PadLeft(3, ' '),
                        _row.Cells["Unit"].Value.ToString().PadLeft(2, ' '),
                        _row.Cells["OutPrice"].Value.ToString().PadLeft(6, ' '),
                        _row.Cells["SUM"].Value.ToString().PadLeft(7, ' '), ""),
                        itemFont, bb, 240, startY);
                        break;
                    case 2://样式3
                        e.Graphics.DrawString(string.Format(ITEM_NAME58,
                        _row.Cells["ID"].Value.ToString(),
                        _row.Cells["Name"].Value.ToString(),
                        _row.Cells["ProductionFactory"].Value.ToString().PadRight(8, ' ')
                        ), itemFont, bb, 10, startY);
                        e.Graphics.DrawString(string.Format(ITEM_COUNT58, "",
                        _row.Cells["SellCount"].Value.ToString().PadLeft(3, ' '),
                        _row.Cells["Unit"].Value.ToString().PadLeft(2, ' '),
                        _row.Cells["OutPrice"].Value.ToString().PadLeft(6, ' '),
                        _row.Cells["SUM"].Value.ToString().PadLeft(7, ' '),
                         _row.Cells["BatchNumber"].Value.ToString().PadRight(10, ' ')),
                        itemFont, bb, 250, startY);
                        break;
                    case 3://样式4
                        // First style 3 line uses widths 22, 18, 12 and 16 for name, standards,
                        // count plus unit and sum.
                        e.Graphics.DrawString(string.Format("{0}.{1}{2}{3}{4}",
                        _row.Cells["ID"].Value.ToString(),
                        Tool.PadRightString(_row.Cells["Name"].Value.ToString(), 22, ' '),
                        Tool.PadRightFaxed(_row.Cells["Standards"].Value.ToString(), 18, ' '),
                        Tool.PadLeftString(_row.Cells["SellCount"].Value.ToString()
                        + _row.Cells["Unit"].Value.ToString(), 12, ' '),
                        Tool.PadLeftString(_row.Cells["SUM"].Value.ToString(), 16, ' ')
                        ), itemFont, bb, 10, startY);
                        startY += itemFont.Height;
                        // Second style 3 line labels batch and expiry inline, with the factory
                        // padded to 22 characters before them.
                        e.Graphics.DrawString(string.Format(" {0} 批号 {1} 有效期 {2}",
                        Tool.PadRightString(_row.Cells["ProductionFactory"].Value.ToString(), 22, ' '),
                        Tool.PadRightString(_row.Cells["BatchNumber"].Value.ToString(), 10, ' '),
                        Tool.PadRightString(validity, 10, ' ')
                        ), itemFont, bb, 10, startY);
                        break;

                }
            }
            //结算区域
            startY += itemFont.Height * 3 / 2;
            e.Graphics.DrawLine(penLine, new Point(10, startY), new Point(466, startY));
            startY += itemFont.Height;
            // Same two-line settlement as ChsPrint120, reading Sum and Fraction from MdcData.
            e.Graphics.DrawString(string.Format(PAY120, CurTicket.MdcData.Sum.PadRight(13, ' '),
                CurTicket.Pay.PadRight(13, ' '), CurTicket.RealPay.PadRight(13, ' '),
                CurTicket.Givesmall), itemFont, bb, 10, startY);
            startY += itemFont.Height;
            e.Graphics.DrawString(string.Format(PAYWAY120, CurTicket.MdcData.Fraction.PadRight(13, ' '),
                CurTicket.SumFraction.PadRight(13, ' '), CurTicket.PayWay)
                , itemFont, bb, 10, startY);

            //药店广告区域
            startY += itemFont.Height * 3 / 2;
            e.Graphics.DrawLine(penLine, new Point(10, startY), new Point(466, startY));
            startY += itemFont.Height;
            e.Graphics.DrawString(string.Format(ADDRESS, CurTicket.Address), itemFont, bb, 10, startY);
            startY += itemFont.Height;
            e.Graphics.DrawString(string.Format(TELE, CurTicket.Telephone), itemFont, bb, 10, startY);
            startY += itemFont.Height * 3 / 2;
            e.Graphics.DrawLine(penLine, new Point(10, startY), new Point(466, startY));
            startY += itemFont.Height;
            e.Graphics.DrawString(CurTicket.Root1, itemFont, bb,
                new Rectangle(0, startY, 476, startY), format);
            startY += itemFont.Height;
            e.Graphics.DrawString(CurTicket.Root2, itemFont, bb,
                new Rectangle(0, startY, 476, startY), format);
            startY += itemFont.Height;
            e.Graphics.DrawString(CurTicket.Root3, itemFont, bb,
                new Rectangle(0, startY, 476, startY), format);
            PrintBlank(startY, e);
        }
        /// <summary>
        /// 58毫米综合打印小票
        /// </summary>        
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CommPrint58(object sender, PrintPageEventArgs e)
        {
            // Combined ticket for 58mm: a medicine section with Print58's row styles and its own
            // subtotal, then a herb section under MdcChsData's consumption ID with its subtotal,
            // then one settlement block from ticket-level values, so MdcData and MdcChsData and
            // both their grids must be set. Fixed advances total 26 itemFont lines, so Print
            // budgets 21 + 6 plus 2 per medicine row and 1 per herb row, or 22 + 6 with 3 per
            // medicine row for style 3.
            int startY = 0;

            // 指定虚线样式
            penLine.DashStyle = System.Drawing.Drawing2D.DashStyle.DashDotDot;

            // 小票标题
            StringFormat format = new StringFormat();
            format.Alignment = StringAlignment.Center;
            startY += itemFont.Height;
            e.Graphics.DrawString(CurTicket.Head, itemFont, bb,
                new Rectangle(0, startY, 230, startY), format);
            startY += titleFont.Height;
            e.Graphics.DrawString(CurTicket.Title, titleFont, bb,
               new Rectangle(0, startY, 230, startY), format);

            // 小票正文清单标头
            startY += itemFont.Height * 2;
            e.Graphics.DrawString(string.Format(DATE58, DateTime.Now.ToString("yyyy.MM.dd HH:mm")),
                itemFont, bb, 10, startY);

            startY += itemFont.Height;
            e.Graphics.DrawString(string.Format(CONSUMP_ID58, CurTicket.MdcData.ConsumptionID),
                itemFont, bb, 10, startY);

            startY += itemFont.Height * 3 / 2;
            e.Graphics.DrawLine(penLine, new Point(10, startY), new Point(220, startY));
            //小票打印样式4
            if (CurTicket.MdcData.Style == 3)
            {
                startY += itemFont.Height;
                // This style 3 header pads the quantity label to 8, two more than Print58's
                // header.
                e.Graphics.DrawString(string.Format("{0}{1}{2}", "名称".PadRight(12, ' '),
                "数量".PadRight(8, ' '), "金额"), itemFontB, bb, 10, startY);
            }
            //小票正文清单/药品材质化区域
            foreach (DataGridViewRow _row in CurTicket.MdcData.Data.Rows)
            {
                String validity = "";
                if (_row.Cells["EffectiveDate"].Value != null && !_row.Cells["EffectiveDate"].Value.Equals(""))
                {
                    DateTime effectiveDate = Convert.ToDateTime(_row.Cells["EffectiveDate"].Value);
                    if (effectiveDate > DateTime.Parse("2000-1-1"))
                        validity = effectiveDate.ToString("yyyy.MM.dd");
                }
                startY += itemFont.Height;
                switch (CurTicket.MdcData.Style)
                {
                    case 0://样式1
                        e.Graphics.DrawString(string.Format(ITEM_NAME58,
                        _row.Cells["ID"].Value.ToString(),
                        _row.Cells["Name"].Value.ToString(),
                        _row.Cells["Standards"].Value.ToString()
                        ), itemFont, bb, 10, startY);
                        startY += itemFont.Height;
                        e.Graphics.DrawString(string.Format(ITEM_COUNT58, "",
                        _row.Cells["SellCount"].Value.ToString().PadLeft(3, ' '),
                        _row.Cells["Unit"].Value.ToString().PadLeft(2, ' '),
                        _row.Cells["OutPrice"].Value.ToString().PadLeft(7, ' '),
                        _row.Cells["SUM"].Value.ToString().PadLeft(9, ' '), ""),
                        itemFont, bb, 20, startY);
                        break;
                    case 1://样式2
                        e.Graphics.DrawString(string.Format(ITEM_NAME58,
                        _row.Cells["ID"].Value.ToString(),
                        _row.Cells["Name"].Value.ToString().PadRight(10, ' '),
                        _row.Cells["BatchNumber"].Value.ToString()
                        ), itemFont, bb, 10, startY);
                        startY += itemFont.Height;
                        e.Graphics.DrawString(string.Format(ITEM_COUNT58, validity,
                                               _row.Cells["SellCount"].Value.ToString(),
                                               _row.Cells["Unit"].Value.ToString(),
                                               _row.Cells["OutPrice"].Value.ToString(),
                                               _row.Cells["SUM"].Value.ToString().PadLeft(9, ' ')),
                                            itemFont, bb, 10, startY);
                        break;
                    case 2://样式3
                        e.Graphics.DrawString(string.Format(ITEM_NAME58,
                        _row.Cells["ID"].Value.ToString(),
                        _row.Cells["Name"].Value.ToString(),
                        _row.Cells["ProductionFactory"].Value.ToString()
                        ), itemFont, bb, 10, startY);
                        startY += itemFont.Height;
                        e.Graphics.DrawString(string.Format(ITEM_COUNT58, "",
                        _row.Cells["SellCount"].Value.ToString().PadLeft(3, ' '),
                        _row.Cells["Unit"].Value.ToString().PadLeft(1, ' '),
                        _row.Cells["OutPrice"].Value.ToString().PadLeft(6, ' '),
                        _row.Cells["SUM"].Value.ToString().PadLeft(7, ' '),
                        _row.Cells["BatchNumber"].Value.ToString().PadRight(10, ' ')),
                        itemFont, bb, 10, startY);
                        break;
                    case 3://样式4
                        e.Graphics.DrawString(string.Format("{0}.{1}{2}{3}",
                        _row.Cells["ID"].Value.ToString(),
                        Tool.PadRightFaxed(_row.Cells["Name"].Value.ToString(), 12, ' '),
                        Tool.PadLeftString(_row.Cells["SellCount"].Value.ToString()
                        + _row.Cells["Unit"].Value.ToString(), 4, ' '),
                         Tool.PadLeftString(_row.Cells["SUM"].Value.ToString(), 8, ' ')
                         ), itemFont, bb, 10, startY);
                        startY += itemFont.Height;
                        e.Graphics.DrawString(string.Format("批号{0}效期{1}",
                        Tool.PadRightFaxed(_row.Cells["BatchNumber"].Value.ToString(), 8, ' '),
                        Tool.PadRightString(validity.ToString(), 10, ' ')
                        ), itemFont, bb, 10, startY);
                        startY += itemFont.Height;
                        e.Graphics.DrawString(string.Format("{0} {1}",
                        Tool.PadRightFaxed(_row.Cells["ProductionFactory"].Value.ToString(), 16, ' '),
                        Tool.PadRightFaxed(_row.Cells["Standards"].Value.ToString(), 10, ' ')
                        ), itemFont, bb, 10, startY);
                        break;
                }
            }

            startY += itemFont.Height * 3 / 2;
            // The medicine subtotal sits 1.5 lines below the last row, with Sum padded to 8.
            e.Graphics.DrawString(string.Format(SUMMDC, CurTicket.MdcData.Sum.PadRight(8, ' '),
                CurTicket.MdcData.Fraction), itemFont, bb, 10, startY);
            startY += itemFont.Height * 3 / 2;
            e.Graphics.DrawLine(penLine, new Point(10, startY), new Point(220, startY));

            startY += itemFont.Height;
            // The herb section opens with its own consumption ID, taken from MdcChsData rather
            // than MdcData.
            e.Graphics.DrawString(string.Format(CONSUMP_ID58, CurTicket.MdcChsData.ConsumptionID),
                itemFont, bb, 10, startY);

            startY += itemFont.Height * 3 / 2;
            e.Graphics.DrawLine(penLine, new Point(10, startY), new Point(220, startY));

            //小票正文清单/药品材质化区域
            if (CurTicket.IsChsDetail)
            {
                foreach (DataGridViewRow _row in CurTicket.MdcChsData.Data.Rows)
                {
                    startY += itemFont.Height;
                    e.Graphics.DrawString(string.Format(ITEM_CHSNAME58,
                        _row.Cells["ID"].Value.ToString(),
                        _row.Cells["Name"].Value.ToString()
                        ), itemFont, bb, 10, startY);

                    e.Graphics.DrawString(string.Format(ITEM_CHSCOUNT58,
                        _row.Cells["SellCount"].Value.ToString(),
                        _row.Cells["Unit"].Value.ToString(),
                        _row.Cells["Amount"].Value.ToString()
                        ), itemFont, bb, 120, startY);
                }
            }
            else
            {
                // As in the herb-only layouts, summary mode needs at least one herb row.
                DataGridViewRow _row = CurTicket.MdcChsData.Data.Rows[0];

                startY += itemFont.Height;
                e.Graphics.DrawString(string.Format(CHSSTRING,
                     _row.Cells["Amount"].Value.ToString().PadLeft(8)
                    ), itemFont, bb, 10, startY);
            }
            startY += itemFont.Height * 3 / 2;
            e.Graphics.DrawString(string.Format(SUMMDCCHS, CurTicket.MdcChsData.Sum.PadRight(8, ' '),
                CurTicket.MdcChsData.Fraction), itemFont, bb, 10, startY);
            startY += itemFont.Height * 3 / 2;
            e.Graphics.DrawLine(penLine, new Point(10, startY), new Point(220, startY));
            //结算区域
            startY += itemFont.Height;
            // The settlement block reads the ticket-level Pay, RealPay, Givesmall, Fraction and
            // SumFraction, not either section's Sum or Fraction.
            e.Graphics.DrawString(string.Format(SUM58, CurTicket.Pay.PadRight(8, ' '), CurTicket.LoginID),
                itemFont, bb, 10, startY);

            startY += itemFont.Height;
            e.Graphics.DrawString(string.Format(PAYWAY58, CurTicket.Pay.PadRight(8, ' '), CurTicket.PayWay),
                itemFont, bb, 10, startY);

            startY += itemFont.Height;
            e.Graphics.DrawString(string.Format(PAY58, CurTicket.RealPay.PadRight(8, ' '), CurTicket.Givesmall),
                itemFont, bb, 10, startY);

            startY += itemFont.Height;
            // Fraction here is the ticket-level value; each section's own value was already shown
            // on its subtotal line.
            e.Graphics.DrawString(string.Format(FRACTION58, CurTicket.Fraction.PadRight(8, ' '), CurTicket.SumFraction),
                itemFont, bb, 10, startY);

            //药店广告区域
            startY += itemFont.Height * 3 / 2;
            e.Graphics.DrawLine(penLine, new Point(10, startY), new Point(220, startY));
            startY += itemFont.Height;
            e.Graphics.DrawString(string.Format(ADDRESS, CurTicket.Address), itemFont, bb, 10, startY);
            startY += itemFont.Height;
            e.Graphics.DrawString(string.Format(TELE, CurTicket.Telephone), itemFont, bb, 10, startY);
            startY += itemFont.Height * 3 / 2;
            e.Graphics.DrawLine(penLine, new Point(10, startY), new Point(220, startY));
            startY += itemFont.Height;
            e.Graphics.DrawString(CurTicket.Root1, itemFont, bb,
                new Rectangle(0, startY, 230, startY), format);
            startY += itemFont.Height;
            e.Graphics.DrawString(CurTicket.Root2, itemFont, bb,
                new Rectangle(0, startY, 230, startY), format);
            startY += itemFont.Height;
            e.Graphics.DrawString(CurTicket.Root3, itemFont, bb,
                new Rectangle(0, startY, 230, startY), format);
            PrintBlank(startY, e);
        }

        /// <summary>
        /// 78毫米综合打印小票
        /// </summary>        
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CommPrint78(object sender, PrintPageEventArgs e)
        {
            // 小票正文内容Y值起始点
            int startY = 0;

            // 指定虚线样式
            penLine.DashStyle = System.Drawing.Drawing2D.DashStyle.DashDotDot;

            // 小票标题
            StringFormat format = new StringFormat();
            // Combined ticket for 78mm: Print78's row styles for the medicine section, two herbs
            // per line for the herb section, and settlement padding of 16. Fixed advances total 26
            // lines, so Print budgets 27 (28 with the style 3 header) plus 2 per medicine row and
            // GetLine(herb rows, 2).
            format.Alignment = StringAlignment.Center;
            startY += itemFont.Height;
            e.Graphics.DrawString(CurTicket.Head, itemFont, bb,
                new Rectangle(0, startY, 310, startY), format);
            startY += titleFont.Height;
            e.Graphics.DrawString(CurTicket.Title, titleFont, bb,
               new Rectangle(0, startY, 310, startY), format);

            // 小票正文清单标头
            startY += itemFont.Height * 2;
            e.Graphics.DrawString(string.Format(DATE58, DateTime.Now.ToString("yyyy.MM.dd HH:mm")),
                itemFont, bb, 10, startY);

            startY += itemFont.Height;
            e.Graphics.DrawString(string.Format(CONSUMP_ID58, CurTicket.MdcData.ConsumptionID),
                itemFont, bb, 10, startY);

            startY += itemFont.Height * 3 / 2;
            e.Graphics.DrawLine(penLine, new Point(10, startY), new Point(300, startY));

            //小票打印样式4
            if (CurTicket.MdcData.Style == 3)
            {
                startY += itemFont.Height;
                // Same header widths as Print78 (16, 10, 8) in the bold item font.
                e.Graphics.DrawString(string.Format("{0}{1}{2}{3}", "名称".PadRight(16, ' '),
                    "规格".PadRight(10, ' '), "数量".PadRight(8, ' '), "金额"), itemFontB, bb, 10, startY);
            }
            //小票正文清单/药品材质化区域
            foreach (DataGridViewRow _row in CurTicket.MdcData.Data.Rows)
            {
                String validity = "";
                if (_row.Cells["EffectiveDate"].Value != null && !_row.Cells["EffectiveDate"].Value.Equals(""))
                {
                    DateTime effectiveDate = Convert.ToDateTime(_row.Cells["EffectiveDate"].Value);
                    if (effectiveDate > DateTime.Parse("2000-1-1"))
                        validity = effectiveDate.ToString("yyyy.MM.dd");
                }
                startY += itemFont.Height;
                switch (CurTicket.MdcData.Style)
                {
                    case 0://样式1
                        e.Graphics.DrawString(string.Format(ITEM_NAME58,
                        _row.Cells["ID"].Value.ToString(),
                        _row.Cells["Name"].Value.ToString(),
                        _row.Cells["Standards"].Value.ToString().PadRight(8, ' ')
                        ), itemFont, bb, 10, startY);
                        startY += itemFont.Height;
                        e.Graphics.DrawString(string.Format(ITEM_COUNT58, "",
                        _row.Cells["SellCount"].Value.ToString().PadLeft(3, ' '),
                        _row.Cells["Unit"].Value.ToString().PadLeft(1, ' '),
                        _row.Cells["OutPrice"].Value.ToString().PadLeft(6, ' '),
                        _row.Cells["SUM"].Value.ToString().PadLeft(7, ' '), " "),
                        itemFont, bb, 20, startY);
                        break;
                    case 1://样式2
                        e.Graphics.DrawString(string.Format(ITEM_NAME58,
                        _row.Cells["ID"].Value.ToString(),
                        _row.Cells["Name"].Value.ToString().PadRight(12, ' '),
                        _row.Cells["BatchNumber"].Value.ToString()
                        ), itemFont, bb, 10, startY);
                        startY += itemFont.Height;
                        e.Graphics.DrawString(string.Format(ITEM_COUNT58, validity,
                        _row.Cells["SellCount"].Value.ToString().PadLeft(3, ' '),
                        _row.Cells["Unit"].Value.ToString().PadLeft(1, ' '),
                        _row.Cells["OutPrice"].Value.ToString().PadLeft(6, ' '),
                        _row.Cells["SUM"].Value.ToString().PadLeft(7, ' '),
                        " "),
                        itemFont, bb, 20, startY);
                        break;
                    case 2://样式3
                        e.Graphics.DrawString(string.Format(ITEM_NAME58,
                        _row.Cells["ID"].Value.ToString(),
                        _row.Cells["Name"].Value.ToString(),
                        _row.Cells["ProductionFactory"].Value.ToString()
                        ), itemFont, bb, 10, startY);
                        startY += itemFont.Height;
                        e.Graphics.DrawString(string.Format(ITEM_COUNT58, "",
                        _row.Cells["SellCount"].Value.ToString().PadLeft(3, ' '),
                        _row.Cells["Unit"].Value.ToString().PadLeft(2, ' '),
                        _row.Cells["OutPrice"].Value.ToString().PadLeft(7, ' '),
                        _row.Cells["SUM"].Value.ToString().PadLeft(8, ' '),
                         _row.Cells["BatchNumber"].Value.ToString().PadRight(12, ' ')),
                        itemFont, bb, 20, startY);
                        break;
                    case 3://样式4
                        e.Graphics.DrawString(string.Format("{0}.{1}{2}{3}{4}",
                        _row.Cells["ID"].Value.ToString(),
                        Tool.PadRightString(_row.Cells["Name"].Value.ToString(), 16, ' '),
                        Tool.PadRightFaxed(_row.Cells["Standards"].Value.ToString(), 12, ' '),
                        Tool.PadLeftString(_row.Cells["SellCount"].Value.ToString()
                        + _row.Cells["Unit"].Value.ToString(), 4, ' '),
                        Tool.PadLeftString(_row.Cells["SUM"].Value.ToString(), 10, ' ')
                        ), itemFont, bb, 10, startY);
                        startY += itemFont.Height;
                        e.Graphics.DrawString(string.Format(" {0} {1} {2}",
                        Tool.PadRightString(_row.Cells["ProductionFactory"].Value.ToString(), 16, ' '),
                        Tool.PadRightString(_row.Cells["BatchNumber"].Value.ToString(), 10, ' '),
                        Tool.PadRightString(validity.ToString(), 10, ' ')
                        ), itemFont, bb, 10, startY);
                        break;
                }
            }

            startY += itemFont.Height * 3 / 2;
            // Subtotals are not padded on 78mm, so the Fraction label follows Sum after only the
            // spaces written into SUMMDC.
            e.Graphics.DrawString(string.Format(SUMMDC, CurTicket.MdcData.Sum, CurTicket.MdcData.Fraction),
                itemFont, bb, 10, startY);
            startY += itemFont.Height * 3 / 2;
            e.Graphics.DrawLine(penLine, new Point(10, startY), new Point(300, startY));

            startY += itemFont.Height;
            // Herb-section ID from MdcChsData, printed in the 58mm format on this wider paper.
            e.Graphics.DrawString(string.Format(CONSUMP_ID58, CurTicket.MdcChsData.ConsumptionID),
                itemFont, bb, 10, startY);

            startY += itemFont.Height * 3 / 2;
            e.Graphics.DrawLine(penLine, new Point(10, startY), new Point(300, startY));

            //小票正文清单/药品材质化区域
            if (CurTicket.IsChsDetail)
            {
                foreach (DataGridViewRow _row in CurTicket.MdcChsData.Data.Rows)
                {
                    int existed = CurTicket.MdcChsData.Data.Rows.IndexOf(_row);
                    // Same even/odd column rule as ChsPrint78: even positions open a line at x=10,
                    // odd ones share it at x=150.
                    if (existed % 2 == 0)
                    {
                        startY += itemFont.Height;
                        e.Graphics.DrawString(string.Format(ITEM_CHS78,
                        _row.Cells["ID"].Value.ToString(),
                        _row.Cells["Name"].Value.ToString(),
                        _row.Cells["SellCount"].Value.ToString(),
                        _row.Cells["Unit"].Value.ToString(),
                        _row.Cells["Amount"].Value.ToString()
                                                ), itemFont, bb, 10, startY);
                    }
                    else
                    {
                        e.Graphics.DrawString(string.Format(ITEM_CHS78,
                        _row.Cells["ID"].Value.ToString(),
                        _row.Cells["Name"].Value.ToString(),
                        _row.Cells["SellCount"].Value.ToString(),
                        _row.Cells["Unit"].Value.ToString(),
                        _row.Cells["Amount"].Value.ToString()
                                                ), itemFont, bb, 150, startY);
                    }
                }
            }
            else
            {
                DataGridViewRow _row = CurTicket.MdcChsData.Data.Rows[0];

                startY += itemFont.Height;
                e.Graphics.DrawString(string.Format(CHSSTRING78,
                     _row.Cells["Amount"].Value.ToString().PadLeft(8)
                    ), itemFont, bb, 10, startY);
            }
            startY += itemFont.Height * 3 / 2;
            e.Graphics.DrawString(string.Format(SUMMDCCHS, CurTicket.MdcChsData.Sum, CurTicket.MdcChsData.Fraction), itemFont, bb, 10, startY);
            startY += itemFont.Height * 3 / 2;
            e.Graphics.DrawLine(penLine, new Point(10, startY), new Point(300, startY));
            //结算区域
            startY += itemFont.Height;
            // Ticket-level settlement values padded to 16, the same width as Print78.
            e.Graphics.DrawString(string.Format(SUM58, CurTicket.Pay.PadRight(16, ' '), CurTicket.LoginID),
                itemFont, bb, 10, startY);
            startY += itemFont.Height;
            e.Graphics.DrawString(string.Format(PAYWAY58, CurTicket.Pay.PadRight(16, ' '), CurTicket.PayWay),
                itemFont, bb, 10, startY);
            startY += itemFont.Height;
            e.Graphics.DrawString(string.Format(PAY58, CurTicket.RealPay.PadRight(16, ' '), CurTicket.Givesmall),
                itemFont, bb, 10, startY);
            startY += itemFont.Height;
            e.Graphics.DrawString(string.Format(FRACTION58, CurTicket.Fraction.PadRight(16, ' '), CurTicket.SumFraction),
                itemFont, bb, 10, startY);

            //药店广告区域
            startY += itemFont.Height * 3 / 2;
            e.Graphics.DrawLine(penLine, new Point(10, startY), new Point(300, startY));
            startY += itemFont.Height;
            e.Graphics.DrawString(string.Format(ADDRESS, CurTicket.Address), itemFont, bb, 10, startY);
            startY += itemFont.Height;
            e.Graphics.DrawString(string.Format(TELE, CurTicket.Telephone), itemFont, bb, 10, startY);
            startY += itemFont.Height * 3 / 2;
            e.Graphics.DrawLine(penLine, new Point(10, startY), new Point(300, startY));
            startY += itemFont.Height;
            e.Graphics.DrawString(CurTicket.Root1, itemFont, bb,
                new Rectangle(0, startY, 310, startY), format);
            startY += itemFont.Height;
            e.Graphics.DrawString(CurTicket.Root2, itemFont, bb,
                new Rectangle(0, startY, 310, startY), format);
            startY += itemFont.Height;
            e.Graphics.DrawString(CurTicket.Root3, itemFont, bb,
                new Rectangle(0, startY, 310, startY), format);
            PrintBlank(startY, e);
        }

        /// <summary>
        /// 120毫米综合打印小票
        /// </summary>        
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CommPrint120(object sender, PrintPageEventArgs e)
        {
            // 小票正文内容Y值起始点
            int startY = 0;

            // 指定虚线样式
            penLine.DashStyle = System.Drawing.Drawing2D.DashStyle.DashDotDot;

            // 小票标题
            StringFormat format = new StringFormat();
            format.Alignment = StringAlignment.Center;
            startY += itemFont.Height;
            e.Graphics.DrawString(CurTicket.Head, itemFont, bb,
                new Rectangle(0, startY, 476, startY), format);
            startY += titleFont.Height;
            e.Graphics.DrawString(CurTicket.Title, titleFont, bb,
               new Rectangle(0, startY, 476, startY), format);

            // 小票正文清单标头
            startY += itemFont.Height * 2;
            e.Graphics.DrawString(string.Format(CONSUMP_ID120,
                CurTicket.MdcData.ConsumptionID.PadRight(20), CurTicket.LoginID.PadRight(3),
                DateTime.Now.ToString("yyyy.MM.dd HH:mm")),
                itemFont, bb, 10, startY);

            startY += itemFont.Height * 3 / 2;
            e.Graphics.DrawLine(penLine, new Point(10, startY), new Point(466, startY));

            //小票打印样式4
            if (CurTicket.MdcData.Style == 3)
            {
                startY += itemFont.Height;
                e.Graphics.DrawString(string.Format("{0}{1}{2}{3}", "名称".PadRight(22, ' '),
                    "规格".PadRight(18, ' '), "数量".PadRight(12, ' '), "金额".PadLeft(10, ' ')),
                       itemFontB, bb, 10, startY);
            }
            //小票正文清单/药品材质化区域
            foreach (DataGridViewRow _row in CurTicket.MdcData.Data.Rows)
            {
                String validity = "";
                if (_row.Cells["EffectiveDate"].Value != null && !_row.Cells["EffectiveDate"].Value.Equals(""))
                {
                    DateTime effectiveDate = Convert.ToDateTime(_row.Cells["EffectiveDate"].Value);
                    if (effectiveDate > DateTime.Parse("2000-1-1"))
                        validity = effectiveDate.ToString("yyyy.MM.dd");
                }
                startY += itemFont.Height;
                switch (CurTicket.MdcData.Style)
                {
                    case 0://样式1
                        e.Graphics.DrawString(string.Format(ITEM_NAME58,
                        _row.Cells["ID"].Value.ToString(),
                        _row.Cells["Name"].Value.ToString(),
                        _row.Cells["Standards"].Value.ToString()
                        ), itemFont, bb, 10, startY);
                        e.Graphics.DrawString(string.Format(ITEM_COUNT58, "",
                        _row.Cells["SellCount"].Value.ToString().PadLeft(3, ' '),
                        _row.Cells["Unit"].Value.ToString().PadLeft(2, ' '),
                        _row.Cells["OutPrice"].Value.ToString().PadLeft(6, ' '),
                        _row.Cells["SUM"].Value.ToString().PadLeft(7, ' '), ""),
                        itemFont, bb, 300, startY);
                        break;
                    case 1://样式2
                        e.Graphics.DrawString(string.Format(ITEM_NAME58,
                        _row.Cells["ID"].Value.ToString(),
                        _row.Cells["Name"].Value.ToString(),
                        _row.Cells["BatchNumber"].Value.ToString()
                        ), itemFont, bb, 10, startY);
                        e.Graphics.DrawString(string.Format(ITEM_COUNT58, validity,
                        _row.Cells["SellCount"].Value.ToString().PadLeft(3, ' '),
                        _row.Cells["Unit"].Value.ToString().PadLeft(2, ' '),
                        _row.Cells["OutPrice"].Value.ToString().PadLeft(6, ' '),
                        _row.Cells["SUM"].Value.ToString().PadLeft(7, ' '), ""),
                        itemFont, bb, 240, startY);
                        break;
                    case 2://样式3
                        e.Graphics.DrawString(string.Format(ITEM_NAME58,
                        _row.Cells["ID"].Value.ToString(),
                        _row.Cells["Name"].Value.ToString(),
                        _row.Cells["ProductionFactory"].Value.ToString().PadRight(8, ' ')
                        ), itemFont, bb, 10, startY);
                        e.Graphics.DrawString(string.Format(ITEM_COUNT58, "",
                        _row.Cells["SellCount"].Value.ToString().PadLeft(3, ' '),
                        _row.Cells["Unit"].Value.ToString().PadLeft(2, ' '),
                        _row.Cells["OutPrice"].Value.ToString().PadLeft(6, ' '),
                        _row.Cells["SUM"].Value.ToString().PadLeft(7, ' '),
                         _row.Cells["BatchNumber"].Value.ToString().PadRight(10, ' ')),
                        itemFont, bb, 250, startY);
                        break;
                    case 3://样式4
                        e.Graphics.DrawString(string.Format("{0}.{1}{2}{3}{4}",
                        _row.Cells["ID"].Value.ToString(),
                        Tool.PadRightString(_row.Cells["Name"].Value.ToString(), 22, ' '),
                        Tool.PadRightFaxed(_row.Cells["Standards"].Value.ToString(), 18, ' '),
                        Tool.PadLeftString(_row.Cells["SellCount"].Value.ToString()
                        + _row.Cells["Unit"].Value.ToString(), 12, ' '),
                        Tool.PadLeftString(_row.Cells["SUM"].Value.ToString(), 16, ' ')
                        ), itemFont, bb, 10, startY);
                        startY += itemFont.Height;
                        e.Graphics.DrawString(string.Format(" {0} 批号 {1} 有效期 {2}",
                        Tool.PadRightString(_row.Cells["ProductionFactory"].Value.ToString(), 22, ' '),
                        Tool.PadRightString(_row.Cells["BatchNumber"].Value.ToString(), 10, ' '),
                        Tool.PadRightString(validity, 10, ' ')
                        ), itemFont, bb, 10, startY);
                        break;
                }
            }

            startY += itemFont.Height * 3 / 2;
            e.Graphics.DrawString(string.Format(SUMMDC, CurTicket.MdcData.Sum, CurTicket.MdcData.Fraction),
                itemFont, bb, 10, startY);
            startY += itemFont.Height * 3 / 2;
            e.Graphics.DrawLine(penLine, new Point(10, startY), new Point(466, startY));
            startY += itemFont.Height;
            // Only the herb ID is printed here; cashier and date appeared once in the top header.
            e.Graphics.DrawString(string.Format(CONSUMP_ID_COMM120,
                CurTicket.MdcChsData.ConsumptionID.PadRight(20)),
                itemFont, bb, 10, startY);

            startY += itemFont.Height * 3 / 2;
            e.Graphics.DrawLine(penLine, new Point(10, startY), new Point(466, startY));

            //小票正文清单/药品材质化区域
            if (CurTicket.IsChsDetail)
            {
                foreach (DataGridViewRow _row in CurTicket.MdcChsData.Data.Rows)
                {
                    int existed = CurTicket.MdcChsData.Data.Rows.IndexOf(_row);
                    // Column by position modulo 4 at x=10, 115, 230 and 345, as in ChsPrint120;
                    // only column 0 moves down a line.
                    switch (existed % 4)
                    {
                        case 0:
                            startY += itemFont.Height;
                            e.Graphics.DrawString(string.Format(ITEM_CHS120,
                            _row.Cells["ID"].Value.ToString(),
                            _row.Cells["Name"].Value.ToString(),
                            _row.Cells["SellCount"].Value.ToString(),
                            _row.Cells["Unit"].Value.ToString(),
                            _row.Cells["Amount"].Value.ToString()
                            ), itemFont, bb, 10, startY);
                            break;
                        case 1:
                            e.Graphics.DrawString(string.Format(ITEM_CHS120,
                            _row.Cells["ID"].Value.ToString(),
                            _row.Cells["Name"].Value.ToString(),
                            _row.Cells["SellCount"].Value.ToString(),
                            _row.Cells["Unit"].Value.ToString(),
                            _row.Cells["Amount"].Value.ToString()
                            ), itemFont, bb, 115, startY);
                            break;
                        case 2:
                            e.Graphics.DrawString(string.Format(ITEM_CHS120,
                            _row.Cells["ID"].Value.ToString(),
                            _row.Cells["Name"].Value.ToString(),
                            _row.Cells["SellCount"].Value.ToString(),
                            _row.Cells["Unit"].Value.ToString(),
                            _row.Cells["Amount"].Value.ToString()
                            ), itemFont, bb, 230, startY);
                            break;
                        case 3:
                            e.Graphics.DrawString(string.Format(ITEM_CHS120,
                            _row.Cells["ID"].Value.ToString(),
                            _row.Cells["Name"].Value.ToString(),
                            _row.Cells["SellCount"].Value.ToString(),
                            _row.Cells["Unit"].Value.ToString(),
                            _row.Cells["Amount"].Value.ToString()
                            ), itemFont, bb, 345, startY);
                            break;
                    }
                }
            }
            else
            {
                DataGridViewRow _row = CurTicket.MdcChsData.Data.Rows[0];

                startY += itemFont.Height;
                e.Graphics.DrawString(string.Format(CHSSTRING120,
                     _row.Cells["Amount"].Value.ToString().PadLeft(8)
                    ), itemFont, bb, 10, startY);
            }
            startY += itemFont.Height * 3 / 2;

            // Herb subtotal, unpadded like the medicine subtotal above it.
            e.Graphics.DrawString(string.Format(SUMMDCCHS, CurTicket.MdcChsData.Sum,
                CurTicket.MdcChsData.Fraction), itemFont, bb, 10, startY);

            startY += itemFont.Height * 3 / 2;
            e.Graphics.DrawLine(penLine, new Point(10, startY), new Point(466, startY));

            //结算区域
            startY += itemFont.Height;
            // The ticket-level Pay fills the first two columns, followed by RealPay and Givesmall,
            // with each earlier value padded to 13.
            e.Graphics.DrawString(string.Format(PAY120, CurTicket.Pay.PadRight(13, ' '),
                CurTicket.Pay.PadRight(13, ' '), CurTicket.RealPay.PadRight(13, ' '),
                CurTicket.Givesmall), itemFont, bb, 10, startY);
            startY += itemFont.Height;
            // Ticket-level Fraction here, after the section subtotals printed their own values.
            e.Graphics.DrawString(string.Format(PAYWAY120, CurTicket.Fraction.PadRight(13, ' '),
                CurTicket.SumFraction.PadRight(13, ' '), CurTicket.PayWay)
                , itemFont, bb, 10, startY);

            //药店广告区域
            startY += itemFont.Height * 3 / 2;
            e.Graphics.DrawLine(penLine, new Point(10, startY), new Point(466, startY));
            startY += itemFont.Height;
            e.Graphics.DrawString(string.Format(ADDRESS, CurTicket.Address), itemFont, bb, 10, startY);
            startY += itemFont.Height;
            e.Graphics.DrawString(string.Format(TELE, CurTicket.Telephone), itemFont, bb, 10, startY);
            startY += itemFont.Height * 3 / 2;
            e.Graphics.DrawLine(penLine, new Point(10, startY), new Point(466, startY));
            startY += itemFont.Height;
            e.Graphics.DrawString(CurTicket.Root1, itemFont, bb,
                new Rectangle(0, startY, 476, startY), format);
            startY += itemFont.Height;
            e.Graphics.DrawString(CurTicket.Root2, itemFont, bb,
                new Rectangle(0, startY, 476, startY), format);
            startY += itemFont.Height;
            e.Graphics.DrawString(CurTicket.Root3, itemFont, bb,
                new Rectangle(0, startY, 476, startY), format);

            PrintBlank(startY, e);
        }
        #endregion
        #region 公有打印(new)

        /// <summary>
        /// 打印交班小票(公有)
        /// </summary>
        /// <param name="ticket"></param>
        public override void Print(WorkTicket ticket)
        {
            #region
            // PrintOverHand draws from workTicket, so it must be set before pd.Print raises the
            // page event.
            workTicket = ticket;
            PrintDocument pd = new PrintDocument();

            // 小票自定义打印机名称
            if (SysDispositionFCD.TicketPrinter != "默认打印机")
            {
                // Any configured name other than the literal default-printer text replaces the
                // printer; that literal leaves PrinterSettings on the system default printer.
                pd.PrinterSettings.PrinterName = SysDispositionFCD.TicketPrinter;
            }            

            // 小票名称
            pd.DocumentName = "Print WorkOverTicket";            
            //小票打印
            int width = Convert.ToInt32(Math.Truncate(58 / 25.2 * 100));
            // Page length covers every line PrintOverHand advances: 10 fixed lines, one line per
            // EndPay entry and the PosEndBlank trailing lines of PrintBlank, plus the title.
            int length = itemFont.Height * (10 + workTicket.EndPay.Count + CurTicket.PosEndBlank) + titleFont.Height;
            // PaperSize dimensions are in hundredths of an inch; the width 58 / 25.2 * 100 =
            // 230.16 truncates to 230, the same width as the handover title rectangle.
            PaperSize papSize = new PaperSize("58", width, length);
            // The attached handler takes no ticket argument and relies on the workTicket field set
            // above.
            pd.PrintPage += new PrintPageEventHandler(PrintOverHand);
            // 小票打印参数设置
            pd.DefaultPageSettings.PaperSize = papSize;
            // Margins take left, right, top and bottom in hundredths of an inch; only the bottom
            // is non-zero here.
            pd.DefaultPageSettings.Margins = new Margins(0, 0, 0, 10);//textMargin
            pd.DefaultPageSettings.Landscape = false;//横向
            // 小票打印
            pd.Print();
            #endregion
        }

        /// <summary>
        /// Lets a caller that already holds a PrintPageEventArgs draw the handover slip; the ticket
        /// is stored first because the two-argument overload reads only the field.
        /// </summary>
        public override void PrintOverHand(object sender, PrintPageEventArgs e, WorkTicket ticket)
        {
            workTicket = ticket;
            PrintOverHand(sender, e);
        }
        /// <summary>
        /// 交班打印内容
        /// </summary>
        /// <param name="e"></param>
        public void PrintOverHand(object sender, PrintPageEventArgs e)
        {
            #region
            // 消除图片锯齿
            e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

            // 小票Y值起始点
            int startY = 0;

            // 指定虚线样式
            penLine.DashStyle = System.Drawing.Drawing2D.DashStyle.DashDotDot;

            // 小票标题
            StringFormat format = new StringFormat();
            format.Alignment = StringAlignment.Center;
            // Handover slip layout, always 58mm wide: title, handover person and time, one line
            // per EndPay entry, a bold total, a rule and the receiving signature line. Unlike the
            // receipts it begins with the title and no Head line, so the first advance is
            // titleFont.Height.
            startY += titleFont.Height;
            e.Graphics.DrawString(workTicket.Title, titleFont, bb,
               new Rectangle(0, startY, 230, startY), format);

            // 小票正文清单标头
            startY += itemFont.Height * 2;
            // Handover person and Time are printed as they are stored on workTicket, not as the
            // print time.
            e.Graphics.DrawString(string.Format("交班员：{0}", workTicket.WorkOver),
                itemFont, bb, 10, startY);

            startY += itemFont.Height;
            e.Graphics.DrawString(string.Format("时  间：{0}", workTicket.Time),
                itemFont, bb, 10, startY);

            startY += itemFont.Height * 3 / 2;
            e.Graphics.DrawLine(penLine, new Point(10, startY), new Point(220, startY));
            decimal _temp;
            // One line per EndPay key, in the collection's enumeration order; the out parameter of
            // each TryGetValue call replaces the zero set just before it.
            foreach (string str in workTicket.EndPay.Keys)
            {
               
                _temp = new decimal(0);
                startY += itemFont.Height;
                workTicket.EndPay.TryGetValue(str, out _temp);
                // Amounts print with two decimals, left-padded to 8, so 12.5 becomes "   12.50";
                // the key goes through Tool.StrPadRight with width 7 before the colon.
                e.Graphics.DrawString(Tool.StrPadRight(str, 7, ' ') + "：" + _temp.ToString("0.00").PadLeft(8, ' '),
                    itemFont, bb, 10, startY);
            }                      
            startY += itemFont.Height * 3 / 2;
            // The total uses the bold item font, also with two decimals.
            e.Graphics.DrawString("合计 ： " + workTicket.Sum.ToString("0.00"),
                    itemFontB, bb, 10, startY);

            startY += itemFont.Height * 3 / 2;
            e.Graphics.DrawLine(penLine, new Point(10, startY), new Point(220, startY));

            startY += itemFont.Height * 3 / 2;
            // The signature line carries WorkHand after its label, 1.5 lines below the closing
            // rule.
            e.Graphics.DrawString(string.Format("接班员签字：{0}", workTicket.WorkHand),
                itemFont, bb, 10, startY); 

            // The trailing blank count comes from CurTicket, the receipt ticket last stored by
            // Print(Ticket) or TestPrint, or the field's initial Ticket if neither has run.
            PrintBlank(startY, e);
            #endregion
        }

        /// <summary>
        /// 打印小票单机(公有)
        /// </summary>
        /// <param name="ticket"></param>
        public override void Print(Ticket ticket)
        {
            #region
            // CurTicket must be set before pd.Print because every receipt handler reads the ticket
            // from this field.
            CurTicket = ticket;
            PrintDocument pd = new PrintDocument();

            int length;
            // 小票自定义打印机名称
            if (SysDispositionFCD.TicketPrinter != "默认打印机")
            {
                pd.PrinterSettings.PrinterName = SysDispositionFCD.TicketPrinter;
            }

            // 小票名称
            pd.DocumentName = "Print Ticket";
            //小票打印
            int width = Convert.ToInt32(Math.Truncate(58 / 25.2 * 100));
            // Fallback of 13 item lines plus the title at 58mm width; it stays in force when
            // PaperSize is not exactly "58mm", "78mm" or "120mm", and in that case no PrintPage
            // handler is attached either.
            length = itemFont.Height * 13 + titleFont.Height;
            PaperSize papSize = new PaperSize("58", width, length);

            // Exact, case-sensitive match on ticket.PaperSize; within each size the three MDCType
            // checks are separate ifs, and only the one equal to the ticket's MDCType runs.
            switch (ticket.PaperSize)
            {
                case "58mm"://药品统一收费
                    {
                        // Herb-only 58mm: the budget counts one line per herb row, the most
                        // ChsPrint58 draws (in detail mode).
                        if (CurTicket.MDCType == MdcType.Chinese)
                        {
                            // Worked example: with itemFont.Height 12, titleFont.Height 16,
                            // PosEndBlank 3 and 4 herb rows, the length is 12 × (20 + 3 + 4) + 16
                            // = 340 hundredths of an inch. The base of 20 is ChsPrint58's 19 fixed
                            // lines plus one for the height of the last drawn line.
                            length = itemFont.Height * (20
                            + CurTicket.PosEndBlank + CurTicket.MdcChsData.Data.RowCount) + titleFont.Height;
                            pd.PrintPage += new PrintPageEventHandler(ChsPrint58);
                        }
                        // Medicine-only 58mm uses Print58, whose line count depends on Style.
                        if (CurTicket.MDCType == MdcType.Medicine)
                        {
                            if (CurTicket.MdcData.Style == 3)
                            {
                                // Style 3 rows cost three lines in Print58 and its bold header
                                // adds one, hence 21 and RowCount * 3.
                                length = itemFont.Height * (21
                                + CurTicket.PosEndBlank + CurTicket.MdcData.Data.RowCount * 3) + titleFont.Height;

                            }
                            else
                            {
                                // Styles 0–2 cost two lines per row and draw no header.
                                length = itemFont.Height * (20
                                + CurTicket.PosEndBlank + CurTicket.MdcData.Data.RowCount * 2) + titleFont.Height;
                            }
                            pd.PrintPage += new PrintPageEventHandler(Print58);
                        }
                        // Combined 58mm uses CommPrint58, so both the medicine and herb row counts
                        // enter the length.
                        if (CurTicket.MDCType == MdcType.Unified)
                        {
                            if (CurTicket.MdcData.Style == 3)
                            {
                                // Bases 21 + 6 and 22 + 6 equal CommPrint58's 26 fixed lines plus
                                // the spare line, plus the header for style 3; medicine rows cost
                                // 3 lines each for style 3 and herb rows one each.
                                length = itemFont.Height * (22
                                + CurTicket.PosEndBlank + CurTicket.MdcData.Data.RowCount * 3 + CurTicket.MdcChsData.Data.RowCount + 6) + titleFont.Height;
                            }
                            else
                            {
                                // Styles 0–2 cost two lines per medicine row; herb rows cost one
                                // each.
                                length = itemFont.Height * (21
                                + CurTicket.PosEndBlank + CurTicket.MdcData.Data.RowCount * 2 + CurTicket.MdcChsData.Data.RowCount + 6) + titleFont.Height;
                            }
                            pd.PrintPage += new PrintPageEventHandler(CommPrint58);
                        }
                        // Recomputes the same 58mm width (230) and rebuilds papSize with the
                        // length chosen above.
                        width = Convert.ToInt32(Math.Truncate(58 / 25.2 * 100));
                        papSize = new PaperSize("58", width, length);
                    } break;
                case "78mm":
                    {
                        //药品统一收费
                        if (CurTicket.MDCType == MdcType.Chinese)
                        {
                            // Herb rows on 78mm share lines two at a time, so they cost
                            // GetLine(rows, 2) lines; 7 rows need 4.
                            length = itemFont.Height * (20
                             + CurTicket.PosEndBlank + GetLine(CurTicket.MdcChsData.Data.RowCount,2)) + titleFont.Height;
                            pd.PrintPage += new PrintPageEventHandler(ChsPrint78);
                        }
                        if (CurTicket.MDCType == MdcType.Medicine)
                        {
                            int num = CurTicket.MdcData.Data.RowCount;
                            // Every Print78 style spends two lines per row, including style 3, so
                            // num is always twice the row count; only the header line separates
                            // the two bases.
                            num = CurTicket.MdcData.Data.RowCount * 2;//样式3包括生产厂家
                            if (CurTicket.MdcData.Style == 3)
                            {
                                length = itemFont.Height * (21
                                +CurTicket.PosEndBlank +  num) + titleFont.Height;
                            }
                            else
                            {
                                length = itemFont.Height * (20
                                +CurTicket.PosEndBlank + num) + titleFont.Height;
                            }
                            pd.PrintPage += new PrintPageEventHandler(Print78);
                        }
                        if (CurTicket.MDCType == MdcType.Unified)
                        {
                            int num = 1;
                            // Every CommPrint78 medicine style also takes two lines per row, so
                            // the multiplier is 2.
                            num = 2;
                            if (CurTicket.MdcData.Style == 3)
                            {
                                // Bases 27 and 28 equal CommPrint78's 26 fixed lines plus the
                                // spare line, plus the style 3 header.
                                length = itemFont.Height * (28
                                + CurTicket.PosEndBlank + CurTicket.MdcData.Data.RowCount * num + GetLine(CurTicket.MdcChsData.Data.RowCount, 2)) + titleFont.Height;
                            }
                            else
                            {
                                length = itemFont.Height * (27
                                + CurTicket.PosEndBlank + CurTicket.MdcData.Data.RowCount * num + GetLine(CurTicket.MdcChsData.Data.RowCount, 2)) + titleFont.Height;
                            }
                            pd.PrintPage += new PrintPageEventHandler(CommPrint78);
                        }
                        // 78 / 25.2 * 100 = 309.52, truncated to 309 hundredths of an inch.
                        width = Convert.ToInt32(Math.Truncate(78 / 25.2 * 100));
                        papSize = new PaperSize("78", width, length);

                    } break;
                case "120mm":
                    {
                        //药品统一收费
                        if (CurTicket.MDCType == MdcType.Chinese)
                        {
                            // The 120mm bases (17, 18, 24, 25) are lower because the handlers
                            // print ID, cashier and date on one line and settle in two lines;
                            // herbs share lines four at a time.
                            length = itemFont.Height * (17
                            + CurTicket.PosEndBlank + GetLine(CurTicket.MdcChsData.Data.RowCount,4)) + titleFont.Height;
                            pd.PrintPage += new PrintPageEventHandler(ChsPrint120);
                        }
                        if (CurTicket.MDCType == MdcType.Medicine)
                        {
                            if (CurTicket.MdcData.Style == 3)
                            {
                                // Print120 style 3 draws two lines per row plus a header line.
                                length = itemFont.Height * (18
                                + CurTicket.PosEndBlank + CurTicket.MdcData.Data.RowCount * 2) + titleFont.Height;
                            }
                            else
                            {
                                // One line per row for styles 0–2, since name and figures share a
                                // line.
                                length = itemFont.Height * (17
                                + CurTicket.PosEndBlank + CurTicket.MdcData.Data.RowCount) + titleFont.Height;
                            }
                            pd.PrintPage += new PrintPageEventHandler(Print120);
                        }
                        if (CurTicket.MDCType == MdcType.Unified)
                        {
                            if (CurTicket.MdcData.Style == 3)
                            {
                                // Bases 24 and 25 are CommPrint120's 23 fixed lines plus the spare
                                // line, plus the style 3 header.
                                length = itemFont.Height * (25
                                + CurTicket.PosEndBlank + CurTicket.MdcData.Data.RowCount * 2
                                + GetLine(CurTicket.MdcChsData.Data.RowCount,4)) + titleFont.Height;
                            }
                            else
                            {
                                length = itemFont.Height * (24
                                + CurTicket.PosEndBlank + CurTicket.MdcData.Data.RowCount + GetLine(CurTicket.MdcChsData.Data.RowCount,4)) + titleFont.Height;
                            }
                            pd.PrintPage += new PrintPageEventHandler(CommPrint120);
                        }
                        // 120 / 25.2 * 100 = 476.19, truncated to 476, the width of the 120mm
                        // centered rectangles.
                        width = Convert.ToInt32(Math.Truncate(120 / 25.2 * 100));
                        papSize = new PaperSize("120", width, length);
                    } break;
            }
            // 小票打印参数设置
            pd.DefaultPageSettings.PaperSize = papSize;
            // Only a bottom margin of 10 hundredths of an inch.
            pd.DefaultPageSettings.Margins = new Margins(0, 0, 0, 10);//textMargin
            pd.DefaultPageSettings.Landscape = false;//横向
            // 小票打印
            pd.Print();
            #endregion
        }

        /// <summary>
        /// Builds the same document as Print(Ticket) after replacing the ticket's data with
        /// samples, and returns it without printing. Size and handler selection repeat
        /// Print(Ticket) case by case, so a change to any page-length formula needs the matching
        /// change in both methods.
        /// </summary>
        public override PrintDocument TestPrint(Ticket ticket)
        {
            CurTicket = ticket;
            // TestSetTicket fills CurTicket before the length formulas run, so the row counts
            // below are those of the sample grids (4 herb rows, 2 medicine rows), while Style,
            // PaperSize, MDCType and PosEndBlank come from the caller's ticket.
            TestSetTicket();
            PrintDocument pd = new PrintDocument();

            int length;
            // 小票自定义打印机名称
            if (SysDispositionFCD.TicketPrinter != "默认打印机")
            {
                pd.PrinterSettings.PrinterName = SysDispositionFCD.TicketPrinter;
            }
            
            //小票打印
            int width = Convert.ToInt32(Math.Truncate(58 / 25.2 * 100));
            length = itemFont.Height * 13 + titleFont.Height;
            PaperSize papSize = new PaperSize("58", width, length);

            // From here the selection repeats Print(Ticket) case by case.
            switch (ticket.PaperSize)
            {
                case "58mm"://药品统一收费
                    {
                        if (CurTicket.MDCType == MdcType.Chinese)
                        {
                            length = itemFont.Height * (20
                            + CurTicket.PosEndBlank + CurTicket.MdcChsData.Data.RowCount) + titleFont.Height;
                            pd.PrintPage += new PrintPageEventHandler(ChsPrint58);
                        }
                        if (CurTicket.MDCType == MdcType.Medicine)
                        {
                            if (CurTicket.MdcData.Style == 3)
                            {
                                length = itemFont.Height * (21
                                + CurTicket.PosEndBlank + CurTicket.MdcData.Data.RowCount * 3) + titleFont.Height;

                            }
                            else
                            {
                                length = itemFont.Height * (20
                                + CurTicket.PosEndBlank + CurTicket.MdcData.Data.RowCount * 2) + titleFont.Height;
                            }
                            pd.PrintPage += new PrintPageEventHandler(Print58);
                        }
                        if (CurTicket.MDCType == MdcType.Unified)
                        {
                            if (CurTicket.MdcData.Style == 3)
                            {
                                length = itemFont.Height * (22
                                + CurTicket.PosEndBlank + CurTicket.MdcData.Data.RowCount * 3 + CurTicket.MdcChsData.Data.RowCount + 6) + titleFont.Height;
                            }
                            else
                            {
                                length = itemFont.Height * (21
                                + CurTicket.PosEndBlank + CurTicket.MdcData.Data.RowCount * 2 + CurTicket.MdcChsData.Data.RowCount + 6) + titleFont.Height;
                            }
                            pd.PrintPage += new PrintPageEventHandler(CommPrint58);
                        }
                        width = Convert.ToInt32(Math.Truncate(58 / 25.2 * 100));
                        papSize = new PaperSize("58", width, length);
                    } break;
                case "78mm":
                    {
                        //药品统一收费
                        if (CurTicket.MDCType == MdcType.Chinese)
                        {
                            length = itemFont.Height * (20
                             + CurTicket.PosEndBlank + GetLine(CurTicket.MdcChsData.Data.RowCount, 2)) + titleFont.Height;
                            pd.PrintPage += new PrintPageEventHandler(ChsPrint78);
                        }
                        if (CurTicket.MDCType == MdcType.Medicine)
                        {
                            int num = CurTicket.MdcData.Data.RowCount;
                            num = CurTicket.MdcData.Data.RowCount * 2;
                            if (CurTicket.MdcData.Style == 3)
                            {
                                length = itemFont.Height * (21
                                + CurTicket.PosEndBlank + num) + titleFont.Height;
                            }
                            else
                            {
                                length = itemFont.Height * (20
                                +  CurTicket.PosEndBlank + num) + titleFont.Height;
                            }
                            pd.PrintPage += new PrintPageEventHandler(Print78);
                        }
                        if (CurTicket.MDCType == MdcType.Unified)
                        {
                            int num = 1;
                            num = 2;
                            if (CurTicket.MdcData.Style == 3)
                            {
                                length = itemFont.Height * (28
                                + CurTicket.PosEndBlank + CurTicket.MdcData.Data.RowCount * num + GetLine(CurTicket.MdcChsData.Data.RowCount, 2)) + titleFont.Height;
                            }
                            else
                            {
                                length = itemFont.Height * (27
                                + CurTicket.PosEndBlank + CurTicket.MdcData.Data.RowCount * num + GetLine(CurTicket.MdcChsData.Data.RowCount, 2)) + titleFont.Height;
                            }
                            pd.PrintPage += new PrintPageEventHandler(CommPrint78);
                        }
                        width = Convert.ToInt32(Math.Truncate(78 / 25.2 * 100));
                        papSize = new PaperSize("78", width, length);

                    } break;
                case "120mm":
                    {
                        //药品统一收费
                        if (CurTicket.MDCType == MdcType.Chinese)
                        {
                            length = itemFont.Height * (17
                            + CurTicket.PosEndBlank + GetLine(CurTicket.MdcChsData.Data.RowCount, 4)) + titleFont.Height;
                            pd.PrintPage += new PrintPageEventHandler(ChsPrint120);
                        }
                        if (CurTicket.MDCType == MdcType.Medicine)
                        {
                            if (CurTicket.MdcData.Style == 3)
                            {
                                length = itemFont.Height * (18
                                + CurTicket.PosEndBlank + CurTicket.MdcData.Data.RowCount * 2) + titleFont.Height;
                            }
                            else
                            {
                                length = itemFont.Height * (17
                                + CurTicket.PosEndBlank + CurTicket.MdcData.Data.RowCount) + titleFont.Height;
                            }
                            pd.PrintPage += new PrintPageEventHandler(Print120);
                        }
                        if (CurTicket.MDCType == MdcType.Unified)
                        {
                            if (CurTicket.MdcData.Style == 3)
                            {
                                length = itemFont.Height * (25
                                + CurTicket.PosEndBlank + CurTicket.MdcData.Data.RowCount * 2
                                + GetLine(CurTicket.MdcChsData.Data.RowCount, 4)) + titleFont.Height;
                            }
                            else
                            {
                                length = itemFont.Height * (24
                                + CurTicket.PosEndBlank + CurTicket.MdcData.Data.RowCount + GetLine(CurTicket.MdcChsData.Data.RowCount, 4)) + titleFont.Height;
                            }
                            pd.PrintPage += new PrintPageEventHandler(CommPrint120);
                        }
                        width = Convert.ToInt32(Math.Truncate(120 / 25.2 * 100));
                        papSize = new PaperSize("120", width, length);
                    } break;
            }
            // 小票打印参数设置
            pd.DefaultPageSettings.PaperSize = papSize;
            // The bottom margin is 100 here, against 10 in Print(Ticket).
            pd.DefaultPageSettings.Margins = new Margins(0, 0, 0, 100);//textMargin
            pd.DefaultPageSettings.Landscape = false;//横向
            // PrintPage fires only when the caller prints or previews the returned document.
            return pd;
        }

        /// <summary>
        /// Overwrites the payment fields with fixed sample amounts, then fills only the grids and
        /// section totals that the ticket's MDCType will print; Style, PaperSize, PosEndBlank,
        /// IsChsDetail and the header and footer texts keep the values the caller set.
        /// </summary>
        private void TestSetTicket()
        {
            CurTicket.Pay = "8.00";
            CurTicket.RealPay = "8.00";
            CurTicket.Givesmall = "0.00";
            CurTicket.SumFraction = "5.00";
            CurTicket.LoginID = "0";
            CurTicket.PayWay = "现金";
            CurTicket.Fraction = "4.00";
            // Only the section data for the selected MDCType is replaced; Unified replaces both
            // sections.
            if (CurTicket.MDCType == MdcType.Chinese)
            {
                CurTicket.MdcChsData.ConsumptionID = "Z0901110000008";
                CurTicket.MdcChsData.Data = GetTestChsMdcGrid();
                CurTicket.MdcChsData.Sum = "8.00";
                CurTicket.MdcChsData.Fraction = "3.00";
            }
            if (CurTicket.MDCType == MdcType.Medicine)
            {
                CurTicket.MdcData.ConsumptionID = "X0901110000008";
                CurTicket.MdcData.Data = GetTestMdcGrid();
                CurTicket.MdcData.Sum = "8.00";
                CurTicket.MdcData.Fraction = "1.00";
            }
            if (CurTicket.MDCType == MdcType.Unified)
            {
                CurTicket.MdcData.ConsumptionID = "X0901110000008";
                CurTicket.MdcData.Data = GetTestMdcGrid();
                CurTicket.MdcData.Sum = "8.00";
                CurTicket.MdcData.Fraction = "1.00";
                CurTicket.MdcChsData.ConsumptionID = "Z0901110000008";
                CurTicket.MdcChsData.Data = GetTestChsMdcGrid();
                CurTicket.MdcChsData.Sum = "8.00";
                CurTicket.MdcChsData.Fraction = "3.00";
                // The combined sample pays for both sections: 8.00 + 8.00 = 16.00.
                CurTicket.Pay = "16.00";
                CurTicket.RealPay = "16.00";
            }
        }
        /// <summary>
        /// Stores the drawer type and port on CashBox before the open call, which is made with a
        /// null argument.
        /// </summary>
        public override void OpenCashBox(int boxType, string boxPort)
        {
            CashBox.BoxType = boxType;
            CashBox.BoxPort = boxPort;
            CashBox.OpenCashBox(null);
        }

        #region Not use
        public override void TestPrint(string txtPrint)
        {
            // Plain-text test printing does nothing for this printer.
            return;
        }
        public override string GetPrintTXT()
        {
            // Returns an empty string; this printer builds no text form of the ticket.
            return "";
        }
        #endregion
        #endregion

        #region 测试数据
        /// <summary>
        /// Four-row herb grid with exactly the five columns the herb layouts read by name.
        /// </summary>
        private DataGridView GetTestChsMdcGrid()
        {
            DataGridView data = new DataGridView();

            data.Columns.Add("ID", "ID");
            data.Columns.Add("Name", "Name");
            data.Columns.Add("SellCount", "SellCount");
            data.Columns.Add("Unit", "Unit");
            data.Columns.Add("Amount", "Amount");

            // AllowUserToAddRows is turned off before RowCount is set, so RowCount yields exactly
            // the four data rows and no trailing new-row placeholder, whose null cells would make
            // the .Value.ToString() calls throw.
            data.AllowUserToAddRows = false;
            data.RowCount = 4;
            data.Rows[0].Cells["ID"].Value = 1;
            data.Rows[0].Cells["Name"].Value = "黄连";
            data.Rows[0].Cells["SellCount"].Value = 5;
            data.Rows[0].Cells["Unit"].Value = "g";
            data.Rows[0].Cells["Amount"].Value = 1;
            data.Rows[1].Cells["ID"].Value = 2;
            data.Rows[1].Cells["Name"].Value = "黄柏";
            data.Rows[1].Cells["SellCount"].Value = 10;
            data.Rows[1].Cells["Unit"].Value = "g";
            data.Rows[1].Cells["Amount"].Value = 1;
            data.Rows[2].Cells["ID"].Value = 3;
            data.Rows[2].Cells["Name"].Value = "黄芩";
            data.Rows[2].Cells["SellCount"].Value = 20;
            data.Rows[2].Cells["Unit"].Value = "g";
            data.Rows[2].Cells["Amount"].Value = 1;
            data.Rows[3].Cells["ID"].Value = 4;
            data.Rows[3].Cells["Name"].Value = "大黄";
            data.Rows[3].Cells["SellCount"].Value = 30;
            data.Rows[3].Cells["Unit"].Value = "g";
            data.Rows[3].Cells["Amount"].Value = 1;

            return data;
        }

        /// <summary>
        /// Two-row medicine grid with all ten columns that any Style reads; EffectiveDate holds
        /// strings, which the handlers convert with Convert.ToDateTime.
        /// </summary>
        private DataGridView GetTestMdcGrid()
        {
            DataGridView data = new DataGridView();
            data.Columns.Add("ID", "ID");
            data.Columns.Add("Name", "Name");
            data.Columns.Add("SellCount", "SellCount");
            data.Columns.Add("Unit", "Unit");
            data.Columns.Add("Standards", "Standards");
            data.Columns.Add("BatchNumber", "BatchNumber");
            data.Columns.Add("EffectiveDate", "EffectiveDate");
            data.Columns.Add("ProductionFactory", "ProductionFactory");
            data.Columns.Add("OutPrice", "OutPrice");
            data.Columns.Add("SUM", "SUM");
            data.AllowUserToAddRows = false;
            // AllowUserToAddRows is off before RowCount is set, so exactly two rows exist.
            data.RowCount = 2;
            data.Rows[0].Cells["ID"].Value = 1;
            data.Rows[0].Cells["Name"].Value = "三九感冒";
            data.Rows[0].Cells["SellCount"].Value = 1;
            data.Rows[0].Cells["Unit"].Value = "瓶";
            data.Rows[0].Cells["ProductionFactory"].Value = "三九制药";
            data.Rows[0].Cells["Standards"].Value = "200ml";
            // "2014-6-8" passes the 2000-01-01 check and prints as "2014.06.08".
            data.Rows[0].Cells["EffectiveDate"].Value = "2014-6-8";
            data.Rows[0].Cells["BatchNumber"].Value = "20080808";
            data.Rows[0].Cells["OutPrice"].Value = "2.00";
            data.Rows[0].Cells["SUM"].Value = "2.00";

            data.Rows[1].Cells["ID"].Value = 2;
            data.Rows[1].Cells["Name"].Value = "诺氟沙星胶囊";
            data.Rows[1].Cells["SellCount"].Value = 1;
            data.Rows[1].Cells["Unit"].Value = "盒";
            data.Rows[1].Cells["ProductionFactory"].Value = "陕西龙康医药有限公司";
            data.Rows[1].Cells["BatchNumber"].Value = "20060606";
            data.Rows[1].Cells["EffectiveDate"].Value = "2012-12-18";
            data.Rows[1].Cells["Standards"].Value = "01g*12粒/板*2板";
            data.Rows[1].Cells["OutPrice"].Value = "6.00";
            data.Rows[1].Cells["SUM"].Value = "6.00";

            return data;
        }
        #endregion

        #region 行数
        //得到行数
        private int GetLine(int count, int mode)
        {
            // Ceiling division for a positive mode: count entries placed mode per line need count
            // / mode full lines plus one if any remain. GetLine(5, 2) = 2 + 1 = 3, GetLine(8, 4) =
            // 2 and GetLine(0, 4) = 0; a mode of 0 throws DivideByZeroException.
            int endNum = count / mode;
            if (count % mode == 0)
                return endNum;
            else
                return endNum + 1;
        }
        #endregion

        /// <summary>
        /// Initialized so the field is never null before the first Print; Print(Ticket) and
        /// TestPrint replace it, and PrintOverHand still reads PosEndBlank from it.
        /// </summary>
        private Ticket CurTicket = new Ticket();

        //字体资源
        private SolidBrush bb = new SolidBrush(Color.Black);
        /// <summary>
        /// Shared pen for the dashed rules; each handler sets DashStyle again before drawing.
        /// </summary>
        private Pen penLine = new Pen(Color.Black);
        /// <summary>
        /// Bold 12-point title font; its Height enters every page length once.
        /// </summary>
        private Font titleFont = new Font("宋体", 12F, FontStyle.Bold,
            GraphicsUnit.Point, (byte)134);
        /// <summary>
        /// Regular 9-point item font; its Height is the unit for every startY advance and every
        /// page-length formula, so changing the size rescales both together.
        /// </summary>
        private Font itemFont = new Font("宋体", 9F, FontStyle.Regular,
            GraphicsUnit.Point, (byte)134);
        //字体资源
        private Font itemFontB = new Font("宋体", 9F, FontStyle.Bold,
            GraphicsUnit.Point, (byte)134);

        //交班小票
        private WorkTicket workTicket = new WorkTicket();        
    }
}
