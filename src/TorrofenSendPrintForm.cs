/*
 * Prints delivery slips for one outbound order by requesting its details from the server with the
 * task code and the logged-in user name, then picking a layout from the returned bill type and
 * store code. Bill type 2 uses a 900×550 template with seven rows per page: certain stores get one
 * print job per category and subcategory pair, and all other stores get a single job. Other bill
 * types use a large 870×1100 template with 23 rows per page. Each path inserts a page subtotal row
 * after every full page of detail lines and after the last line, labels those rows "page x of y",
 * and passes the rows and the grand total to the OutBoundHelper builders before calling
 * PrintTorrofen. A failed request only shows the server message.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using Wms.Controls;
using Wms.Print;
using WmsSDK;
using WmsSDK.Model;
using WmsSDK.Request;
using WmsSDK.Response;

namespace WmsApp
{
	public partial class TorrofenSendPrintForm : TabWindow
	{
		private void Print(String taskCode, int printModel)
		{
			//创建请求体
			TorrofenOutBoundDetailPrintRequest request = new TorrofenOutBoundDetailPrintRequest();

			//设置请求参数
			request.orderNo = taskCode;
			// The same user name is sent both as the printer and as the updater of the order.
			request.printMan = UserInfo.UserName;
			request.updateUser = UserInfo.UserName;

			//发送请求获取响应
			OutBoundPrintDetailResponse rsp = client.Execute<OutBoundPrintDetailResponse>(request);

			// Everything below reads rsp.result, so it runs only for a successful response.
			if (!rsp.IsError)
			{
				//模式 1 只打印计划数（去除明细的发运数，根据计划数打印发运数）  2 按照发运数打印 
				if (printModel == 1)
				{
					foreach (ShipMentDetailVo detail in rsp.result.detailList)
					{
						// In plan mode the response rows are changed in place, so the filter below
						// and every total use planned quantities instead of shipped ones.
						detail.deliveryNum = detail.planNum;

					}
				}
				// Rows with a delivery quantity of zero or less are dropped before any layout is
				// built.
				List<ShipMentDetailVo> detailList = rsp.result.detailList.Where(p => p.deliveryNum > 0)
					.ToList();
				OutBoundPrintModel resultDetail = rsp.result;

				// For these store codes the per-line remark is blanked on the filtered rows only,
				// so the blank remark is what gets printed.
				if (resultDetail.storedCode == "663073a49bdc2" || resultDetail.storedCode == "6582582d6e21f" ||
					resultDetail.storedCode == "658257ae4e4a8" || resultDetail.storedCode == "658255e8a4364")
				{
					foreach (ShipMentDetailVo detail in detailList)
					{
						detail.remark = "";

					}
				}


				// A constant pattern match, true only when billType equals 2.
				if (resultDetail.billType is 2)
				{
					if (resultDetail.storedCode == "7A" || resultDetail.storedCode == "65adc766dc4be")
					{
						// Each distinct (categoryCode, twoCategoryCode) pair becomes its own print
						// job. The pages, subtotals and grand total all restart for each group.
						foreach (var groupItem in detailList.GroupBy(p => new { p.categoryCode, p.twoCategoryCode }))
						{
							// Rebuilt on every group iteration, with the order label appended when
							// one is present.
							resultDetail.remark = "康源商贸 配送单"
;
							if (!string.IsNullOrWhiteSpace(resultDetail.orderLabel))
							{
								resultDetail.remark = "康源商贸 配送单" + " " + resultDetail.orderLabel;
							}
							var detailList1 = detailList.Where(p => p.categoryCode == groupItem.Key.categoryCode && p.twoCategoryCode == groupItem.Key.twoCategoryCode)
								.OrderBy(p => p.customerSkuCode).ToList();

							// A zero-quantity group returns from the whole method, so any groups
							// already printed stay printed and the rest are skipped.
							if (detailList1.Where(p => p.deliveryNum == 0).Count() == detailList1.Count())
							{
								MessageBox.Show(taskCode + "发运量为0,禁止打印");
								return;
							}
							detailList1 = detailList1.OrderBy(p => p.customerSkuCode).ToList();

							//新模板打印
							OutBoundPrint groupPrint = new OutBoundPrint(false
								, 
								 new Margins(10, 10, 1, 1), new PaperSize("Custom", 900, 550), printRow: 7);

							//忽略规格配送单
							Image dd1 = Properties.Resources.torrofen;
							// The logo block gets the remark that was just assigned, because
							// resultDetail was taken from rsp.result.
							groupPrint.BarCode = OutBoundHelper.BuildTorrofenLogo(rsp.result.remark, 1, dd1);
							groupPrint.Header =
								OutBoundHelper.BuildTorrofenHeader(taskCode, resultDetail);
							groupPrint.MultiHeader1 =
								OutBoundHelper.BuildPrintTorrofenHeader();
							decimal deliveryNums = 0;
							decimal groupAmount = 0;
							List<ShipMentDetailVo> prinList = new List<ShipMentDetailVo>();
							decimal subAmount = 0;
							//模拟添加合计 7行最终显示6行
							for (int i = 0; i < detailList1.Count; i++)
							{
								// deliveryNums and groupAmount are per-page subtotals, while
								// subAmount is the group's grand total. Each line amount is
								// rounded to 2 decimals with midpoint away from zero before it is
								// added, so the totals match the printed line amounts.
								deliveryNums = deliveryNums + detailList1[i].deliveryNum;
								groupAmount = groupAmount + Math.Round((detailList1[i].taxPrice * detailList1[i].deliveryNum), 2,
									MidpointRounding.AwayFromZero);
								prinList.Add(detailList1[i]);
								subAmount += Math.Round((detailList1[i].taxPrice * detailList1[i].deliveryNum), 2,
									MidpointRounding.AwayFromZero);
								//当前行
								int currentRow = i + 1;
								// After every sixth detail row a subtotal row is added and the
								// page accumulators reset, which gives six detail rows plus one
								// subtotal per seven-row page.
								if ((i + 1) % 6 == 0)
								{
									prinList.Add(new ShipMentDetailVo()
									{
										customerGoodsName = "本页合计",
										deliveryNum = deliveryNums,
										amount = groupAmount,
									});

									groupAmount = 0;
									deliveryNums = 0;
								}

								// Closes the last, partial page. When the count is a multiple of
								// 6, the check above already added that subtotal, so this one is
								// skipped to avoid a duplicate.
								if ((currentRow == detailList1.Count) && detailList1.Count % 6 != 0)
								{
									prinList.Add(new ShipMentDetailVo()
									{
										customerGoodsName = "本页合计",
										deliveryNum = deliveryNums,
										amount = groupAmount,
									});
								}
							}


							// Worked example: 8 detail rows give subtotals at list indexes 6 and
							// 9, so the list holds 10 rows and the job has ceil(10/7) = 2 pages.
							double pageCount = Math.Ceiling(Convert.ToDouble(prinList.Count) / 7);

							//修改本页合计的描述为 第1页/  共2页
							for (int i = 0; i < prinList.Count; i++)
							{
								if (prinList[i].customerGoodsName == "本页合计")
								{
									// A subtotal at index 6 is on page ceil(7/7) = 1, and one at
									// index 9 is on page ceil(10/7) = 2. Full pages are exactly 7
									// rows, so this matches the page breaks.
									int pageNumber = (int)Math.Ceiling((Convert.ToDouble((i + 1)) / 7));

									// The page label goes into the goodsUnit column of the
									// subtotal row.
									prinList[i].goodsUnit = "第" + pageNumber + "页/共" + (int)pageCount + "页";
								}

							}

							// The grand total is passed both to the body array and to the bottom
							// block.
							var bodyCodes = OutBoundHelper.ToPrintTorrofenArrFromList(prinList, subAmount);
							groupPrint.Body1 =
								OutBoundHelper.BuildTorrofenBody(bodyCodes);
							groupPrint.Bottom = OutBoundHelper.BuildTorrofen(subAmount,
								resultDetail);
							groupPrint.Footer = null;
							// Output goes to whichever printer is selected in the form's printer
							// combo box.
							groupPrint.PrintDocument.PrinterSettings.PrinterName = cbPrinter.Text;
							groupPrint.PrintTorrofen((int)pageCount);

						}


						// Returns after all groups are printed so that the single-job path below
						// does not also run for these stores.
						return;
					}
					resultDetail.remark = "康源商贸 配送单"
;
					if (!string.IsNullOrWhiteSpace(resultDetail.orderLabel))
					{
						resultDetail.remark = "康源商贸 配送单" + " " + resultDetail.orderLabel;

					}
					// Only for store 105A: the if that follows is the body of this if, and the
					// teacher and child labels get the produce suffix.
					if (resultDetail.storedCode == "105A")
						if (!string.IsNullOrWhiteSpace(resultDetail.orderLabel))
						{
							if (resultDetail.orderLabel == "老师")
							{
								resultDetail.remark = "康源商贸 配送单 " + resultDetail.orderLabel + "--蔬果类";

							}
							if (resultDetail.orderLabel == "幼儿")
							{
								resultDetail.remark = "康源商贸 配送单 " + resultDetail.orderLabel + "--蔬果类";

							}
						}

					List<ShipMentDetailVo> newList =
						detailList.OrderBy(p => p.customerSkuCode).ToList();
					// Stops with a message when no row has a nonzero delivery quantity.
					if (newList.Where(p => p.deliveryNum == 0).Count() == detailList.Count)
					{
						MessageBox.Show(taskCode + "发运量为0,禁止打印");
						return;
					}

					#region 新模板打印

					//新模板打印
					OutBoundPrint torrofenNewPrint = new OutBoundPrint(false
						,
						 new Margins(10, 5, 1, 1), new PaperSize("Custom", 900, 550), printRow: 7);

					//忽略规格配送单
					Image dd = Properties.Resources.torrofen;
					torrofenNewPrint.BarCode = OutBoundHelper.BuildTorrofenLogo(rsp.result.remark, 1, dd);
					torrofenNewPrint.Header =
						OutBoundHelper.BuildTorrofenHeader(taskCode, resultDetail);
					// Stores 1A and 105A use the GallaZa header here and the matching GallaZa body
					// converter below, and the two must stay paired.
					if (resultDetail.storedCode == "1A" || resultDetail.storedCode == "105A")
					{
						torrofenNewPrint.MultiHeader1 = OutBoundHelper.BuildPrintTorrofenGallaZaHeader();

					}
					else
					{
						torrofenNewPrint.MultiHeader1 = OutBoundHelper.BuildPrintTorrofenHeader();
					}

					decimal deliveryNum = 0;
					decimal amount = 0;
					List<ShipMentDetailVo> printList = new List<ShipMentDetailVo>();
					decimal amountTotal = 0;
					//模拟添加合计 7行最终显示6行
					for (int i = 0; i < newList.Count; i++)
					{
						// Same pagination as the grouped path: six detail rows, then a subtotal,
						// with amountTotal kept as the running grand total.
						deliveryNum = deliveryNum + newList[i].deliveryNum;
						amount = amount + Math.Round((newList[i].taxPrice * newList[i].deliveryNum), 2,
							MidpointRounding.AwayFromZero);
						printList.Add(newList[i]);
						amountTotal += Math.Round((newList[i].taxPrice * newList[i].deliveryNum), 2,
							MidpointRounding.AwayFromZero);
						//当前行
						int currentRow = i + 1;
						if ((i + 1) % 6 == 0)
						{
							printList.Add(new ShipMentDetailVo()
							{
								customerGoodsName = "本页合计",
								deliveryNum = deliveryNum,
								amount = amount,
							});

							amount = 0;
							deliveryNum = 0;
						}

						if ((currentRow == newList.Count) && newList.Count % 6 != 0)
						{
							printList.Add(new ShipMentDetailVo()
							{
								customerGoodsName = "本页合计",
								deliveryNum = deliveryNum,
								amount = amount,
							});
						}
					}

					// The page count divides by 7, matching printRow: 7 in the template above.
					double totalPageCounts = Math.Ceiling(Convert.ToDouble(printList.Count) / 7);

					//修改本页合计的描述为 第1页/  共2页
					for (int i = 0; i < printList.Count; i++)
					{
						if (printList[i].customerGoodsName == "本页合计")
						{
							int pageNumber = (int)Math.Ceiling((Convert.ToDouble((i + 1)) / 7));

							printList[i].goodsUnit = "第" + pageNumber + "页/共" + (int)totalPageCounts + "页";
						}

					}

					string[,] bodyCode = null;
					// This branch must test the same store codes as the header choice so the
					// columns line up.
					if (resultDetail.storedCode == "1A" || resultDetail.storedCode == "105A")
					{
						bodyCode = OutBoundHelper.ToPrintTorrofenGallaZaArrFromList(printList, amountTotal);
					}
					else
					{
						bodyCode = OutBoundHelper.ToPrintTorrofenArrFromList(printList, amountTotal);
					}

					torrofenNewPrint.Body1 =
						OutBoundHelper.BuildTorrofenBody(bodyCode);
					torrofenNewPrint.Bottom = OutBoundHelper.BuildTorrofen(amountTotal,
						resultDetail);
					torrofenNewPrint.Footer = null;
					torrofenNewPrint.PrintDocument.PrinterSettings.PrinterName = cbPrinter.Text;
					torrofenNewPrint.PrintTorrofen((int)totalPageCounts);


					#endregion
				}
				else
				{
					// Bill types other than 2 get the same title and label rule. For one store
					// code, the teacher and child labels add a produce suffix.
					resultDetail.remark = "康源商贸 配送单";
					if (!string.IsNullOrWhiteSpace(resultDetail.orderLabel))
					{
						resultDetail.remark = "康源商贸 配送单" + " " + resultDetail.orderLabel;
					}
					if (resultDetail.storedCode == "657fe9fc0a2fe" && !string.IsNullOrWhiteSpace(resultDetail.orderLabel))
					{
						if (resultDetail.orderLabel == "老师")
						{
							resultDetail.remark = "康源商贸 配送单 " + resultDetail.orderLabel + "-蔬果类";
						}
						if (resultDetail.orderLabel == "幼儿")
						{
							resultDetail.remark = "康源商贸 配送单 " + resultDetail.orderLabel + "--蔬果类";
						}
					}

					List<ShipMentDetailVo> sortedList =
						detailList.OrderBy(p => p.customerSkuCode).ToList();
					if (sortedList.Where(p => p.deliveryNum == 0).Count() == sortedList.Count)
					{
						MessageBox.Show(taskCode + "发运量为0,禁止打印");
						return;
					}

					//大纸张模板打印
					OutBoundPrint pagePrint = new OutBoundPrint(false,
						new Margins(10, 10, 1, 1), new PaperSize("Custom", 870, 1100), printRow: 23);

					Bitmap logo = Properties.Resources.torrofen;
					// The logo is scaled 10 pixels larger in each dimension for the large paper.
					// Both bitmaps are disposed after printing.
					Image bigLogo = new Bitmap(logo, logo.Width + 10, logo.Height + 10);
					pagePrint.BarCode = OutBoundHelper.BuildTorrofenLogo(rsp.result.remark, 1, bigLogo);
					pagePrint.Header =
						OutBoundHelper.BuildTorrofenHeader(taskCode, resultDetail);
					pagePrint.MultiHeader1 = OutBoundHelper.BuildPrintTorrofenHeader();

					decimal pageDeliveryNum = 0;
					decimal pageAmount = 0;
					List<ShipMentDetailVo> pageList = new List<ShipMentDetailVo>();
					decimal sumAmount = 0;
					//模拟添加合计 23行最终显示22行
					for (int i = 0; i < sortedList.Count; i++)
					{
						pageDeliveryNum = pageDeliveryNum + sortedList[i].deliveryNum;
						pageAmount = pageAmount + Math.Round((sortedList[i].taxPrice * sortedList[i].deliveryNum), 2,
							MidpointRounding.AwayFromZero);
						pageList.Add(sortedList[i]);
						sumAmount += Math.Round((sortedList[i].taxPrice * sortedList[i].deliveryNum), 2,
							MidpointRounding.AwayFromZero);
						//当前行
						int currentRow = i + 1;
						// The large template holds 22 detail rows plus one subtotal per 23-row
						// page. For example, 30 rows give subtotals at indexes 22 and 31, so there
						// are ceil(32/23) = 2 pages.
						if ((i + 1) % 22 == 0)
						{
							pageList.Add(new ShipMentDetailVo()
							{
								customerGoodsName = "本页合计",
								deliveryNum = pageDeliveryNum,
								amount = pageAmount,
							});

							pageAmount = 0;
							pageDeliveryNum = 0;
						}

						if ((currentRow == sortedList.Count) && sortedList.Count % 22 != 0)
						{
							pageList.Add(new ShipMentDetailVo()
							{
								customerGoodsName = "本页合计",
								deliveryNum = pageDeliveryNum,
								amount = pageAmount,
							});
						}
					}

					double pageTotal = Math.Ceiling(Convert.ToDouble(pageList.Count) / 23);

					//修改本页合计的描述为 第1页/  共2页
					for (int i = 0; i < pageList.Count; i++)
					{
						if (pageList[i].customerGoodsName == "本页合计")
						{
							// Pages here are 23 rows, so the divisor is 23 rather than 7.
							int pageNumber = (int)Math.Ceiling((Convert.ToDouble((i + 1)) / 23));

							pageList[i].goodsUnit = "第" + pageNumber + "页/共" + (int)pageTotal + "页";
						}
					}

					string[,] bodyArr = OutBoundHelper.ToPrintTorrofenArrFromList(pageList, sumAmount);
					pagePrint.Body1 =
						OutBoundHelper.BuildTorrofenBody(bodyArr);
					pagePrint.Bottom = OutBoundHelper.BuildTorrofen(sumAmount,
						resultDetail);
					pagePrint.Footer = null;
					pagePrint.PrintDocument.PrinterSettings.PrinterName = cbPrinter.Text;
					pagePrint.PrintTorrofen((int)pageTotal);
					bigLogo.Dispose();
					logo.Dispose();
				}
			}
			else
			{
				// On an error response nothing is printed and the server's message is shown.
				MessageBox.Show(rsp.message);
			}

		}
	}
}
