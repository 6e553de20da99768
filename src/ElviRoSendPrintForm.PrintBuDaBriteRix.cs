/*
 * Fetches a shipment order's print details from the client, copies planned quantities into
 * received quantities, and refuses to print when every line is zero. Otherwise it picks the paper
 * height from the bill type, builds the barcode, header, body, bottom and footer sections through
 * OutBoundHelper, and sends the document to the printer chosen in cbPrinter.
 */
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Drawing.Text;
using System.Linq;
using System.Windows.Forms;
using BarCode = Wms.Print.BarCode;
using WmsSDK;
using WmsSDK.Model;
using WmsSDK.Request;
using WmsSDK.Response;
using Wms.Print;

namespace WmsApp
{
    public partial class ElviRoSendPrintForm : TabWindow
    {
        private void PrintBuDaBriteRix(string taskCode)
        {

            var req = new ElviRoOutBoundDetailPrintRequest();
            req.orderNo = taskCode;
            req.printMan = UserInfo.UserName;
            req.updateUser = UserInfo.UserName;
            var response = client.Execute<OutBoundPrintDetailResponse>(req);
            if (!response.IsError)
            {
                List<ShipMentDetailVo> details = response.result.detailList;
                foreach (var d in details)
                {
                    // The received quantity is overwritten with the planned quantity, so the zero
                    // check below and the printed body both use planned amounts.
                    d.customerReceiveNum = d.planNum;
                }
                var model = response.result;

                // This fixed title goes into remark, which is later passed to BuildBarCode along
                // with the barcode image.
                response.result.remark = "示例商贸集团配送单";
                // Printing is blocked only when all lines are zero. An empty detail list also
                // matches (0 == 0), so it is blocked too.
                if (details.Where(p => p.customerReceiveNum == 0).Count() == details.Count())
                {
                    MessageBox.Show("订单发运数量量为0，禁止打印");
                    return;
                }

                OutBoundPrint outBoundPrint = null;

                // Bill type 2 gets a half-height page (827 by 550) with 10 as the last argument.
                // Every other type gets 827 by 1100 with 25.
                if (model.billType == 2)
                {
                    outBoundPrint = new OutBoundPrint(false, new Margins(10, 10, 1, 1), new PaperSize("Custom", 827, 550), 10);
                }
                else
                {
                    outBoundPrint = new OutBoundPrint(false, new Margins(10, 10, 1, 1), new PaperSize("Custom", 827, 1100), 25);
                }


                // The Code128 image encodes the task code itself.
                var barCodeImage = BarCode.Code128Rendering.GetCodeAorBImg(taskCode, 70, 1, true);
                outBoundPrint.BarCode = OutBoundHelper.BuildBarCode(response.result.remark, 1, barCodeImage);
                outBoundPrint.Header = OutBoundHelper.BuildMelroToHeader(taskCode, model, "");

                outBoundPrint.MultiHeader1 = OutBoundHelper.BuildPrintMelroToHeader();

                var arr = OutBoundHelper.ToPrintMelroToLandeNoArrFromList(details);
                outBoundPrint.Body1 = OutBoundHelper.BuildPrintMelroToBody(arr);

                outBoundPrint.Bottom = OutBoundHelper.BuildMelroTo(model.priority, response.result.companyAddress, UserInfo.RealName, model);

                outBoundPrint.Footer = OutBoundHelper.BuildFooter();

                outBoundPrint.PrintDocument.PrinterSettings.PrinterName = this.cbPrinter.Text;

                outBoundPrint.PrintElviRo();

            }
            else
            {
                // On error, the server's message is shown and nothing is printed.
                MessageBox.Show(response.message);
            }

        }
    }
}
