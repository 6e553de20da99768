/*
 * Prints merged outbound delivery notes for a set of order numbers. It fetches one combined detail
 * model, drops lines whose customerReceiveNum is not above zero, and picks a layout from billType
 * and storedCode. Each layout inserts a "本页合计" (page subtotal) row after a fixed number of detail
 * rows, labels each subtotal row with its page number, and sends one OutBoundPrint job per
 * document to the printer named in cbPrinter. Some store codes split the lines into groups and
 * print one document per group; one store code prints the same document twice.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Newtonsoft.Json;
using Wms.Controls;
using Wms.Print;
using WmsSDK;
using WmsSDK.Model;
using WmsSDK.Request;
using WmsSDK.Response;
using Image = System.Drawing.Image;
using Margins = System.Drawing.Printing.Margins;
using PaperSize = System.Drawing.Printing.PaperSize;

namespace WmsApp
{
	public partial class TorrofenSendPrintForm : TabWindow
	{
		/// <summary>
		/// Sends the order numbers, with the current user as printMan and updateUser, and prints
		/// every document built from the single merged detail response.
		/// </summary>
		private void PrintBuDaMerge(string key, List<string> orderNos)
		{
			//打印明细
			TorrofenMergeOutBoundDetailPrintRequest request = new TorrofenMergeOutBoundDetailPrintRequest();

			request.orderNos = orderNos;
			request.printMan = UserInfo.UserName;
			request.updateUser = UserInfo.UserName;
			// If the request returns an error, nothing is printed and its message is shown.
			OutBoundPrintDetailResponse response = client.Execute(request);

			if (!response.IsError)
			{
				// Only lines with customerReceiveNum above zero reach any layout, so every later
				// list, group and total is built from this filtered list.
				List<ShipMentDetailVo> list = response.result.detailList.Where(p => p.customerReceiveNum > 0).ToList();

				// This is the same object as response.result. Remark values written through
				// response.result are therefore seen by the header and bottom builders that take
				// model.
				OutBoundPrintModel model = response.result;
				// A billType of 2 selects the short 827×550 page layouts. Any other value selects
				// the tall 827×1100 layouts further down.
				if (model.billType == 2)
				{
					// For these three store codes, lines are grouped by orderLabel, categoryCode
					// and twoCategoryCode. Each group becomes its own document with its own page
					// numbers and totals.
					if (model.storedCode == "65adc766dc4be" || model.storedCode == "66162be071f4d" || model.storedCode == "142A")
					{
						var group = list
							.GroupBy(p => new { p.orderLabel, p.categoryCode, p.twoCategoryCode })
							.ToList();
						foreach (var groupItem in group)
						{
							response.result.remark = "示例食品配送公司 配送单";
							// The group's label is added only when the model-level orderLabel is
							// non-blank. If model.orderLabel is blank, every group prints the
							// plain title even when its lines carry a label.
							if (!string.IsNullOrWhiteSpace(model.orderLabel))
							{
								response.result.remark = "示例食品配送公司 配送单 " + groupItem.Key.orderLabel;
							}
							// This store code always gets the title without a label, which
							// overrides the two assignments above.
							if (model.storedCode == "66162be071f4d")
							{
								response.result.remark = "示例食品配送公司 配送单 ";
							}
							// Selects the same rows as the group itself, ordered by
							// customerSkuCode so the print order is stable.
							var resultData = list.Where(p => p.orderLabel == groupItem.Key.orderLabel && p.categoryCode == groupItem.Key.categoryCode && p.twoCategoryCode == groupItem.Key.twoCategoryCode).OrderBy(p => p.customerSkuCode).ToList();

							// Returning here ends the whole method. Any groups already printed in
							// earlier passes of the loop stay printed, and later groups are
							// skipped.
							if (resultData.Where(p => p.customerReceiveNum == 0).Count() == resultData.Count)
							{

								MessageBox.Show($"{model.storedName}发运量为0,禁止打印");
								return;
							}

							//wms.print.margins adjust left,top,right,bottom
							OutBoundPrint print = new OutBoundPrint(false, new Margins(10, 10, 1, 1), new PaperSize("Custom", 827, 550), 7);

							Image logo = Properties.Resources.torrofen;
							print.BarCode = OutBoundHelper.BuildTorrofenLogo(response.result.remark, 1, logo);//logo

							print.Header = OutBoundHelper.BuildTorrofenHeader(model.orderNo, model);//表头

							print.MultiHeader1 = OutBoundHelper.BuildPrintTorrofenHeader();//主表头

							//本页合计
							decimal deliveryNumTotal = 0;
							decimal totalAmount = 0;
							List<ShipMentDetailVo> newDataList = new List<ShipMentDetailVo>();
							decimal totalAmountRows = 0;
							for (int i = 0; i < resultData.Count; i++)
							{
								deliveryNumTotal = deliveryNumTotal + resultData[i].deliveryNum;
								// Each line's amount is taxPrice × customerReceiveNum, rounded to
								// 2 decimals away from zero (2.345 becomes 2.35) before it is
								// added. The page quantity total sums deliveryNum, not
								// customerReceiveNum.
								totalAmount = totalAmount + Math.Round(resultData[i].taxPrice * resultData[i].customerReceiveNum, 2, MidpointRounding.AwayFromZero);
								newDataList.Add(resultData[i]);
								//合计
								totalAmountRows = totalAmountRows + Math.Round(resultData[i].taxPrice * resultData[i].customerReceiveNum, 2, MidpointRounding.AwayFromZero);

								int aa = i + 1;

								// After every 6th detail row, a subtotal row is appended that
								// carries only the page's deliveryNum, amount and the "本页合计" name.
								// That name is how the labelling loop below finds subtotal rows.
								if ((i + 1) % 6 == 0)
								{
									ShipMentDetailVo shipMentDetailVo = new ShipMentDetailVo();

									shipMentDetailVo.customerGoodsName = "本页合计";
									shipMentDetailVo.deliveryNum = deliveryNumTotal;
									shipMentDetailVo.amount = totalAmount;
									newDataList.Add(shipMentDetailVo);
									totalAmount = 0;
									deliveryNumTotal = 0;
								}

								// Closes the last partial page. When the count is an exact
								// multiple of 6, the branch above has already added the final
								// subtotal, so none is added here. Example: 14 lines give
								// subtotals after rows 6, 12 and 14, which makes 17 list entries.
								if (aa == resultData.Count)
								{
									if (resultData.Count % 6 != 0)
									{
										ShipMentDetailVo shipMentDetailVo = new ShipMentDetailVo();

										shipMentDetailVo.customerGoodsName = "本页合计";
										shipMentDetailVo.deliveryNum = deliveryNumTotal;
										shipMentDetailVo.amount = totalAmount;
										newDataList.Add(shipMentDetailVo);
									}
								}
							}

							// Pages hold 7 entries. Example: 17 entries give ceil(17/7) = 3 pages.
							double totalPage = Math.Ceiling(Convert.ToDouble(newDataList.Count) / 7);
							for (int i = 0; i < newDataList.Count; i++)
							{
								if (newDataList[i].customerGoodsName == "本页合计")
								{
									// A subtotal's page is derived from its position. In the
									// 17-entry example, the subtotals at indexes 6, 13 and 16 get
									// pages ceil(7/7)=1, ceil(14/7)=2 and ceil(17/7)=3, labelled
									// "第n页/共3页".
									int pageNum = (int)Math.Ceiling(Convert.ToDouble(i + 1) / 7);
									newDataList[i].goodsUnit = "第" + pageNum + "页/共" + (int)totalPage + "页";
								}
							}

							//行
							var rows = OutBoundHelper.ToPrintTorrofenBuDaArrFromList(newDataList, totalAmountRows);
							// The row array built above becomes the body of this job. The document
							// total is passed alongside it.
							print.Body1 = OutBoundHelper.BuildTorrofenBody(rows);

							//底部
							print.Bottom = OutBoundHelper.BuildTorrofen(totalAmountRows, model);

							// No footer is used. The bottom block carries the document total
							// instead.
							print.Footer = null;

							// The target printer is whatever text cbPrinter currently shows, so
							// the user must select a printer before printing.
							print.PrintDocument.PrinterSettings.PrinterName = cbPrinter.Text;//选择打印机

							// The page count computed above is handed to the printer so it matches
							// the "共N页" labels.
							print.PrintTorrofen((int)totalPage);
						}

					}
					else if (model.storedCode == "64dd756bebc20")
					{
						// Builds and prints the same full document twice. Each pass recomputes
						// every total from scratch, so the two copies are identical.
						for (int j = 0; j < 2; j++)
						{
							response.result.remark = "示例食品配送公司 配送单 ";

							var resultData = list.OrderBy(p => p.customerSkuCode).ToList();

							// This branch tests deliveryNum, not customerReceiveNum. It also
							// returns when the list is empty, because a count of 0 equals a count
							// of 0.
							if (resultData.Where(p => p.deliveryNum == 0).Count() == resultData.Count)
							{

								MessageBox.Show($"{response.result.storedName}发运量为0,禁止打印");
								return;
							}

							//wms.print.margins adjust left,top,right,bottom
							OutBoundPrint print = new OutBoundPrint(false, new Margins(10, 10, 1, 1), new PaperSize("Custom", 827, 550), 7);

							Image logo = Properties.Resources.torrofen;
							print.BarCode = OutBoundHelper.BuildTorrofenLogo(response.result.remark, 1, logo);//logo

							print.Header = OutBoundHelper.BuildTorrofenHeader(model.orderNo, model);//表头

							print.MultiHeader1 = OutBoundHelper.BuildPrintTorrofenHeader();//主表头

							//本页合计
							decimal deliveryNumTotal = 0;
							decimal totalAmount = 0;
							List<ShipMentDetailVo> newDataList = new List<ShipMentDetailVo>();
							decimal totalAmountRows = 0;
							for (int i = 0; i < resultData.Count; i++)
							{
								deliveryNumTotal = deliveryNumTotal + resultData[i].deliveryNum;
								totalAmount = totalAmount + Math.Round(resultData[i].taxPrice * resultData[i].customerReceiveNum, 2, MidpointRounding.AwayFromZero);
								newDataList.Add(resultData[i]);
								//合计
								totalAmountRows = totalAmountRows + Math.Round(resultData[i].taxPrice * resultData[i].customerReceiveNum, 2, MidpointRounding.AwayFromZero);

								int aa = i + 1;

								if ((i + 1) % 6 == 0)
								{
									ShipMentDetailVo shipMentDetailVo = new ShipMentDetailVo();

									shipMentDetailVo.customerGoodsName = "本页合计";
									shipMentDetailVo.deliveryNum = deliveryNumTotal;
									shipMentDetailVo.amount = totalAmount;
									newDataList.Add(shipMentDetailVo);
									totalAmount = 0;
									deliveryNumTotal = 0;
								}

								if (aa == resultData.Count)
								{
									if (resultData.Count % 6 != 0)
									{
										ShipMentDetailVo shipMentDetailVo = new ShipMentDetailVo();

										shipMentDetailVo.customerGoodsName = "本页合计";
										shipMentDetailVo.deliveryNum = deliveryNumTotal;
										shipMentDetailVo.amount = totalAmount;
										newDataList.Add(shipMentDetailVo);
									}
								}
							}

							double totalPage = Math.Ceiling(Convert.ToDouble(newDataList.Count) / 7);
							for (int i = 0; i < newDataList.Count; i++)
							{
								if (newDataList[i].customerGoodsName == "本页合计")
								{
									int pageNum = (int)Math.Ceiling(Convert.ToDouble(i + 1) / 7);
									newDataList[i].goodsUnit = "第" + pageNum + "页/共" + (int)totalPage + "页";
								}
							}

							//行
							var rows = OutBoundHelper.ToPrintTorrofenBuDaArrFromList(newDataList, totalAmountRows);
							print.Body1 = OutBoundHelper.BuildTorrofenBody(rows);

							//底部
							print.Bottom = OutBoundHelper.BuildTorrofen(totalAmountRows, model);

							print.Footer = null;

							print.PrintDocument.PrinterSettings.PrinterName = cbPrinter.Text;//选择打印机

							print.PrintTorrofen((int)totalPage);
						}
					}
					else if (model.storedCode == "9A")
					{
						// Uses the model-level orderLabel, since this branch prints a single
						// ungrouped document.
						response.result.remark = "示例食品配送公司 配送单";
						if (!string.IsNullOrWhiteSpace(model.orderLabel))
						{
							response.result.remark = "示例食品配送公司 配送单 " + model.orderLabel;
						}
						var resultData = list.OrderBy(p => p.customerSkuCode).ToList();

						if (resultData.Where(p => p.deliveryNum == 0).Count() == resultData.Count)
						{

							MessageBox.Show($"{response.result.storedName}发运量为0,禁止打印");
							return;
						}

						//wms.print.margins adjust left,top,right,bottom
						OutBoundPrint print = new OutBoundPrint(false, new Margins(10, 10, 0, 1), new PaperSize("Custom", 827, 550), 9);

						Image logo = Properties.Resources.torrofen;
						print.BarCode = OutBoundHelper.BuildTorrofenLogo(response.result.remark, 1, logo);//logo

						print.Header = OutBoundHelper.BuildTorrofenHeader(model.orderNo, model);//表头

						print.MultiHeader1 = OutBoundHelper.BuildPrintTorrofenHeader();//主表头

						//本页合计
						decimal deliveryNumTotal = 0;
						decimal totalAmount = 0;
						List<ShipMentDetailVo> newDataList = new List<ShipMentDetailVo>();
						decimal totalAmountRows = 0;
						for (int i = 0; i < resultData.Count; i++)
						{
							deliveryNumTotal = deliveryNumTotal + resultData[i].deliveryNum;
							totalAmount = totalAmount + Math.Round(resultData[i].taxPrice * resultData[i].customerReceiveNum, 2, MidpointRounding.AwayFromZero);
							newDataList.Add(resultData[i]);
							//合计
							totalAmountRows = totalAmountRows + Math.Round(resultData[i].taxPrice * resultData[i].customerReceiveNum, 2, MidpointRounding.AwayFromZero);

							int aa = i + 1;

							// 8 detail rows plus 1 subtotal row fill a 9-line page.
							if ((i + 1) % 8 == 0)
							{
								ShipMentDetailVo shipMentDetailVo = new ShipMentDetailVo();

								shipMentDetailVo.customerGoodsName = "本页合计";
								shipMentDetailVo.deliveryNum = deliveryNumTotal;
								shipMentDetailVo.amount = totalAmount;
								newDataList.Add(shipMentDetailVo);
								totalAmount = 0;
								deliveryNumTotal = 0;
							}

							if (aa == resultData.Count)
							{
								if (resultData.Count % 8 != 0)
								{
									ShipMentDetailVo shipMentDetailVo = new ShipMentDetailVo();

									shipMentDetailVo.customerGoodsName = "本页合计";
									shipMentDetailVo.deliveryNum = deliveryNumTotal;
									shipMentDetailVo.amount = totalAmount;
									newDataList.Add(shipMentDetailVo);
								}
							}
						}

						// Example: 20 lines give subtotals after rows 8, 16 and 20, which makes 23
						// entries and ceil(23/9) = 3 pages.
						double totalPage = Math.Ceiling(Convert.ToDouble(newDataList.Count) / 9);
						for (int i = 0; i < newDataList.Count; i++)
						{
							if (newDataList[i].customerGoodsName == "本页合计")
							{
								int pageNum = (int)Math.Ceiling(Convert.ToDouble(i + 1) / 9);
								newDataList[i].goodsUnit = "第" + pageNum + "页/共" + (int)totalPage + "页";
							}
						}

						//行
						var rows = OutBoundHelper.ToPrintTorrofenBuDaArrFromList(newDataList, totalAmountRows);
						// This site uses BuildTorrofen57Body instead of BuildTorrofenBody.
						print.Body1 = OutBoundHelper.BuildTorrofen57Body(rows);

						//底部
						print.Bottom = OutBoundHelper.BuildTorrofen(totalAmountRows, model);

						print.Footer = null;

						print.PrintDocument.PrinterSettings.PrinterName = cbPrinter.Text;//选择打印机

						print.PrintTorrofen((int)totalPage);

					}
					else
					{
						// Default layout for billType 2. The store-code checks below run in order,
						// and the last one that matches decides the title.
						response.result.remark = "示例食品配送公司 配送单";
						if (!string.IsNullOrWhiteSpace(model.orderLabel))
						{
							response.result.remark = "示例食品配送公司 配送单 " + model.orderLabel;
						}
						// For this store, the "老师" and "幼儿" labels get a category suffix. Any
						// other label keeps the title set above.
						if (model.storedCode == "105A" && !string.IsNullOrWhiteSpace(model.orderLabel))
						{
							if (model.orderLabel == "老师")
							{
								response.result.remark = "示例食品配送公司 配送单 职工--蔬果类";
							}
							if (model.orderLabel == "幼儿")
							{
								response.result.remark = "示例食品配送公司 配送单 " + model.orderLabel + "--蔬果类";
							}
						}
						// These store codes append the "--蔬果类" suffix, but only when a label
						// exists.
						if (model.storedCode == "65dfe5f64ab42" || model.storedCode == "141A" || model.storedCode == "140A" || model.storedCode == "139A" || model.storedCode == "138A" || model.storedCode == "137A" || model.storedCode == "136A" || model.storedCode == "134A" || model.storedCode == "133A" || model.storedCode == "135A" || model.storedCode == "66a314fb8f378" || model.storedCode == "66a314987ef01")
						{
							if (!string.IsNullOrWhiteSpace(model.orderLabel))
							{
								response.result.remark = "示例食品配送公司 配送单 " + model.orderLabel + "--蔬果类";
							}
						}
						if (model.storedCode == "64dc69d365ca3")
						{
							// This suffix is appended even when orderLabel is blank.
							response.result.remark = "示例食品配送公司 配送单 " + model.orderLabel + "果蔬";
						}
						if (model.storedCode == "64dd756bebc20")
						{
							response.result.remark = "示例食品配送公司 配送单 ";
						}
						var resultData = list.OrderBy(p => p.customerSkuCode).ToList();

						if (resultData.Where(p => p.deliveryNum == 0).Count() == resultData.Count)
						{

							MessageBox.Show($"{response.result.storedName}发运量为0,禁止打印");
							return;
						}

						//wms.print.margins adjust left,top,right,bottom
						OutBoundPrint print = new OutBoundPrint(false, new Margins(10, 10, 1, 1), new PaperSize("Custom", 827, 550), 7);

						Image logo = Properties.Resources.torrofen;
						print.BarCode = OutBoundHelper.BuildTorrofenLogo(response.result.remark, 1, logo);//logo

						print.Header = OutBoundHelper.BuildTorrofenHeader(model.orderNo, model);//表头

						// Stores 1A and 105A use an alternate column header. The row builder
						// chosen at the matching check below must stay paired with it, or the
						// columns and header will not line up.
						if (model.storedCode == "1A" || model.storedCode == "105A")
						{
							print.MultiHeader1 = OutBoundHelper.BuildPrintTorrofenYuYingHeader();//主表头
						}
						else
						{
							print.MultiHeader1 = OutBoundHelper.BuildPrintTorrofenHeader();//主表头
						}
						//本页合计
						decimal deliveryNumTotal = 0;
						decimal totalAmount = 0;
						List<ShipMentDetailVo> newDataList = new List<ShipMentDetailVo>();
						decimal totalAmountRows = 0;
						// Same 6 + 1 paging as the grouped layout. Page labels are computed over
						// 7-line pages.
						for (int i = 0; i < resultData.Count; i++)
						{
							deliveryNumTotal = deliveryNumTotal + resultData[i].deliveryNum;
							totalAmount = totalAmount + Math.Round(resultData[i].taxPrice * resultData[i].customerReceiveNum, 2, MidpointRounding.AwayFromZero);
							newDataList.Add(resultData[i]);
							//合计
							totalAmountRows = totalAmountRows + Math.Round(resultData[i].taxPrice * resultData[i].customerReceiveNum, 2, MidpointRounding.AwayFromZero);

							int aa = i + 1;

							if ((i + 1) % 6 == 0)
							{
								ShipMentDetailVo shipMentDetailVo = new ShipMentDetailVo();

								shipMentDetailVo.customerGoodsName = "本页合计";
								shipMentDetailVo.deliveryNum = deliveryNumTotal;
								shipMentDetailVo.amount = totalAmount;
								newDataList.Add(shipMentDetailVo);
								totalAmount = 0;
								deliveryNumTotal = 0;
							}

							if (aa == resultData.Count)
							{
								if (resultData.Count % 6 != 0)
								{
									ShipMentDetailVo shipMentDetailVo = new ShipMentDetailVo();

									shipMentDetailVo.customerGoodsName = "本页合计";
									shipMentDetailVo.deliveryNum = deliveryNumTotal;
									shipMentDetailVo.amount = totalAmount;
									newDataList.Add(shipMentDetailVo);
								}
							}
						}

						double totalPage = Math.Ceiling(Convert.ToDouble(newDataList.Count) / 7);
						for (int i = 0; i < newDataList.Count; i++)
						{
							if (newDataList[i].customerGoodsName == "本页合计")
							{
								int pageNum = (int)Math.Ceiling(Convert.ToDouble(i + 1) / 7);
								newDataList[i].goodsUnit = "第" + pageNum + "页/共" + (int)totalPage + "页";
							}
						}

						//行
						string[,] rows = null;
						// Mirrors the header choice above. The alternate header needs its own row
						// layout.
						if (model.storedCode == "1A" || model.storedCode == "105A")
						{
							rows = OutBoundHelper.ToPrintTorrofenBuDaYuYingArrFromList(newDataList, totalAmountRows);
						}
						else
						{
							rows = OutBoundHelper.ToPrintTorrofenBuDaArrFromList(newDataList, totalAmountRows);
						}
						print.Body1 = OutBoundHelper.BuildTorrofenBody(rows);

						//底部
						print.Bottom = OutBoundHelper.BuildTorrofen(totalAmountRows, model);

						print.Footer = null;

						print.PrintDocument.PrinterSettings.PrinterName = cbPrinter.Text;//选择打印机

						print.PrintTorrofen((int)totalPage);
					}
				}
				else
				{
					// Tall-page layouts. This store code splits lines by orderLabel alone and
					// prints one document per label.
					if (model.storedCode == "65d196393d64d")
					{
						var group = list
							.GroupBy(p => new { p.orderLabel })
							.ToList();
						foreach (var groupItem in group)
						{
							response.result.remark = "示例食品配送公司 配送单";

							if (!string.IsNullOrWhiteSpace(model.orderLabel))
							{
								response.result.remark = "示例食品配送公司 配送单 " + groupItem.Key.orderLabel;
							}

							// Each label's lines are ordered by customerSkuCode before paging.
							var resultData = list.Where(p => p.orderLabel == groupItem.Key.orderLabel && p.customerReceiveNum > 0).OrderBy(p => p.customerSkuCode).ToList();

							if (resultData.Where(p => p.customerReceiveNum == 0).Count() == resultData.Count)
							{

								MessageBox.Show($"{model.storedName}发运量为0,禁止打印");
								return;
							}
							OutBoundPrint print;

							//wms.print.margins adjust left,top,right,bottom
							print = new OutBoundPrint(false, new Margins(10, 10, 1, 1), new PaperSize("Custom", 827, 1100), 23);

							Image logo = Properties.Resources.torrofen;
							print.BarCode = OutBoundHelper.BuildTorrofenLogo(response.result.remark, 1, logo);//logo

							print.Header = OutBoundHelper.BuildTorrofenHeader(model.orderNo, model);//表头

							print.MultiHeader1 = OutBoundHelper.BuildPrintTorrofenHeader();//主表头

							//本页合计
							decimal deliveryNumTotal = 0;
							decimal totalAmount = 0;
							List<ShipMentDetailVo> newDataList = new List<ShipMentDetailVo>();
							decimal totalAmountRows = 0;
							for (int i = 0; i < resultData.Count; i++)
							{
								deliveryNumTotal = deliveryNumTotal + resultData[i].deliveryNum;
								totalAmount = totalAmount + Math.Round(resultData[i].taxPrice * resultData[i].customerReceiveNum, 2, MidpointRounding.AwayFromZero);
								newDataList.Add(resultData[i]);
								//合计
								totalAmountRows = totalAmountRows + Math.Round(resultData[i].taxPrice * resultData[i].customerReceiveNum, 2, MidpointRounding.AwayFromZero);

								int aa = i + 1;

								// Example: 45 lines give subtotals after rows 22, 44 and 45, which
								// makes 48 entries and ceil(48/23) = 3 pages. The subtotals at
								// indexes 22, 45 and 47 get pages 1, 2 and 3.
								if ((i + 1) % 22 == 0)
								{
									ShipMentDetailVo shipMentDetailVo = new ShipMentDetailVo();

									shipMentDetailVo.customerGoodsName = "本页合计";
									shipMentDetailVo.deliveryNum = deliveryNumTotal;
									shipMentDetailVo.amount = totalAmount;
									newDataList.Add(shipMentDetailVo);
									totalAmount = 0;
									deliveryNumTotal = 0;
								}

								if (aa == resultData.Count)
								{
									if (resultData.Count % 22 != 0)
									{
										ShipMentDetailVo shipMentDetailVo = new ShipMentDetailVo();

										shipMentDetailVo.customerGoodsName = "本页合计";
										shipMentDetailVo.deliveryNum = deliveryNumTotal;
										shipMentDetailVo.amount = totalAmount;
										newDataList.Add(shipMentDetailVo);
									}
								}
							}

							double totalPage = Math.Ceiling(Convert.ToDouble(newDataList.Count) / 23);
							for (int i = 0; i < newDataList.Count; i++)
							{
								if (newDataList[i].customerGoodsName == "本页合计")
								{
									int pageNum = (int)Math.Ceiling(Convert.ToDouble(i + 1) / 23);
									newDataList[i].goodsUnit = "第" + pageNum + "页/共" + (int)totalPage + "页";
								}
							}

							//行
							var rows = OutBoundHelper.ToPrintTorrofenBuDaArrFromList(newDataList, totalAmountRows);
							print.Body1 = OutBoundHelper.BuildTorrofenBody(rows);

							//底部
							print.Bottom = OutBoundHelper.BuildTorrofen(totalAmountRows, model);

							print.Footer = null;

							print.PrintDocument.PrinterSettings.PrinterName = cbPrinter.Text;//选择打印机

							print.PrintTorrofen((int)totalPage);

						}
					}
					else
					{
						// Default tall layout. As above, later store-code checks override this
						// title in order.
						response.result.remark = "示例食品配送公司 配送单";

						if (!string.IsNullOrWhiteSpace(model.orderLabel))
						{
							response.result.remark = "示例食品配送公司 配送单 " + model.orderLabel;
						}
						if (model.storedCode == "66cda07fb882a")
						{
							// This suffix is added even when orderLabel is blank, which yields the
							// title followed by "--蔬果类".
							response.result.remark = "示例食品配送公司 配送单 " + model.orderLabel + "--蔬果类";
						}
						if (model.storedCode == "657fe9fc0a2fe" && !string.IsNullOrWhiteSpace(model.orderLabel))
						{
							if (model.orderLabel == "老师")
							{
								response.result.remark = "示例食品配送公司 配送单 " + model.orderLabel + "-蔬果类";
							}
							if (model.orderLabel == "幼儿")
							{
								response.result.remark = "示例食品配送公司 配送单 " + model.orderLabel + "--蔬果类";
							}
						}
						var resultData = list.OrderBy(p => p.customerSkuCode).ToList();

						// Because list only holds lines with customerReceiveNum above zero, this
						// test is true only when there are no lines at all.
						if (resultData.Where(p => p.customerReceiveNum == 0).Count() == resultData.Count)
						{

							MessageBox.Show($"{response.result.storedName}发运量为0,禁止打印");
							return;
						}
						OutBoundPrint print;
						//wms.print.margins adjust left,top,right,bottom
						print = new OutBoundPrint(false, new Margins(10, 10, 1, 1), new PaperSize("Custom", 827, 1100), 23);
						// This store code gets a 30-line page. Its 29 + 1 paging below, its /30
						// page count and its body builder must all change together with this
						// value.
						if (model.storedCode == "66baf9353131e")
						{
							print = new OutBoundPrint(false, new Margins(10, 10, 1, 1), new PaperSize("Custom", 827, 1100), 30);
						}
						Image logo = Properties.Resources.torrofen;
						print.BarCode = OutBoundHelper.BuildTorrofenLogo(response.result.remark, 1, logo);//logo

						print.Header = OutBoundHelper.BuildTorrofenHeader(model.orderNo, model);//表头

						print.MultiHeader1 = OutBoundHelper.BuildPrintTorrofenHeader();//主表头

						//本页合计
						decimal deliveryNumTotal = 0;
						decimal totalAmount = 0;

						List<ShipMentDetailVo> newDataList = new List<ShipMentDetailVo>();
						decimal totalAmountRows = 0;
						// 29 detail rows plus 1 subtotal row fill each 30-line page. Every other
						// store in this branch uses 22 + 1.
						if (model.storedCode == "66baf9353131e")
						{
							for (int i = 0; i < resultData.Count; i++)
							{
								deliveryNumTotal = deliveryNumTotal + resultData[i].deliveryNum;
								totalAmount = totalAmount + Math.Round(resultData[i].taxPrice * resultData[i].customerReceiveNum, 2, MidpointRounding.AwayFromZero);
								newDataList.Add(resultData[i]);
								//合计
								totalAmountRows = totalAmountRows + Math.Round(resultData[i].taxPrice * resultData[i].customerReceiveNum, 2, MidpointRounding.AwayFromZero);

								int aa = i + 1;

								if ((i + 1) % 29 == 0)
								{
									ShipMentDetailVo shipMentDetailVo = new ShipMentDetailVo();

									shipMentDetailVo.customerGoodsName = "本页合计";
									shipMentDetailVo.deliveryNum = deliveryNumTotal;
									shipMentDetailVo.amount = totalAmount;
									newDataList.Add(shipMentDetailVo);
									totalAmount = 0;
									deliveryNumTotal = 0;
								}

								if (aa == resultData.Count)
								{
									if (resultData.Count % 29 != 0)
									{
										ShipMentDetailVo shipMentDetailVo = new ShipMentDetailVo();

										shipMentDetailVo.customerGoodsName = "本页合计";
										shipMentDetailVo.deliveryNum = deliveryNumTotal;
										shipMentDetailVo.amount = totalAmount;
										newDataList.Add(shipMentDetailVo);
									}
								}
							}
						}
						else
						{
							for (int i = 0; i < resultData.Count; i++)
							{
								deliveryNumTotal = deliveryNumTotal + resultData[i].deliveryNum;
								totalAmount = totalAmount + Math.Round(resultData[i].taxPrice * resultData[i].customerReceiveNum, 2, MidpointRounding.AwayFromZero);
								newDataList.Add(resultData[i]);
								//合计
								totalAmountRows = totalAmountRows + Math.Round(resultData[i].taxPrice * resultData[i].customerReceiveNum, 2, MidpointRounding.AwayFromZero);

								int aa = i + 1;

								if ((i + 1) % 22 == 0)
								{
									ShipMentDetailVo shipMentDetailVo = new ShipMentDetailVo();

									shipMentDetailVo.customerGoodsName = "本页合计";
									shipMentDetailVo.deliveryNum = deliveryNumTotal;
									shipMentDetailVo.amount = totalAmount;
									newDataList.Add(shipMentDetailVo);
									totalAmount = 0;
									deliveryNumTotal = 0;
								}

								if (aa == resultData.Count)
								{
									if (resultData.Count % 22 != 0)
									{
										ShipMentDetailVo shipMentDetailVo = new ShipMentDetailVo();

										shipMentDetailVo.customerGoodsName = "本页合计";
										shipMentDetailVo.deliveryNum = deliveryNumTotal;
										shipMentDetailVo.amount = totalAmount;
										newDataList.Add(shipMentDetailVo);
									}
								}
							}
						}
						// The divisor must equal the lines per page passed to OutBoundPrint.
						// Otherwise the printed "第n页/共N页" labels will not match the physical
						// pages.
						double totalPage;
						if (model.storedCode == "66baf9353131e")
						{
							// Example: 60 lines give subtotals after rows 29, 58 and 60, which
							// makes 63 entries and ceil(63/30) = 3 pages.
							totalPage = Math.Ceiling(Convert.ToDouble(newDataList.Count) / 30);
							for (int i = 0; i < newDataList.Count; i++)
							{
								if (newDataList[i].customerGoodsName == "本页合计")
								{
									int pageNum = (int)Math.Ceiling(Convert.ToDouble(i + 1) / 30);
									newDataList[i].goodsUnit = "第" + pageNum + "页/共" + (int)totalPage + "页";
								}
							}
						}
						else
						{
							// Standard tall layout with 23 lines per page, matching the
							// constructor above.
							totalPage = Math.Ceiling(Convert.ToDouble(newDataList.Count) / 23);
							for (int i = 0; i < newDataList.Count; i++)
							{
								if (newDataList[i].customerGoodsName == "本页合计")
								{
									int pageNum = (int)Math.Ceiling(Convert.ToDouble(i + 1) / 23);
									newDataList[i].goodsUnit = "第" + pageNum + "页/共" + (int)totalPage + "页";
								}
							}
						}

						//行
						var rows = OutBoundHelper.ToPrintTorrofenBuDaArrFromList(newDataList, totalAmountRows);
						// The 30-row site uses the BuildTorrofen57Body layout. All other sites use
						// BuildTorrofenBody.
						if (model.storedCode == "66baf9353131e")
						{
							print.Body1 = OutBoundHelper.BuildTorrofen57Body(rows);
						}
						else
						{
							print.Body1 = OutBoundHelper.BuildTorrofenBody(rows);
						}
						//底部
						print.Bottom = OutBoundHelper.BuildTorrofen(totalAmountRows, model);

						print.Footer = null;

						// The printer is again taken from cbPrinter's current text.
						print.PrintDocument.PrinterSettings.PrinterName = cbPrinter.Text;//选择打印机

						// One print job per call. The page count must match the labels written
						// into the subtotal rows.
						print.PrintTorrofen((int)totalPage);
					}
				}
			}
			else
			{
				// Nothing is printed. Only the server's message is shown.
				MessageBox.Show(response.message);
			}
		}
	}
}
