/*
 * Draws the body of one SubForm dialog, picking a layout from type_. The layouts are a scrollable
 * member or offer list, a one-person card (hire, lay off, member, re-contract), a monthly/yearly
 * income report, an animated test-run screen, a sponsor payout table and a parts development
 * screen; any other type goes to DrawResults. Every branch starts with DrawWindow, whose returned
 * int array gives the box edges that all later coordinates are offset from. Data comes from form
 * fields (page_, select_, scrollValue_, list1_ to list4_, qlist1_/qlist2_) and from apdat_
 * (characters, groups, save values, sprites). Touch areas are registered with GameView.AddTouch
 * during drawing, and some branches also advance counters or positions, so repeated calls move the
 * animations along.
 */
using System;
using kairo.unity.ui;
using java.lang;
using data;
using kairo.unity.surface;
using kairo.unity.graph;
using kairo.unity.util;
using main;
using game;
using surface;

namespace form
{
	public partial class SubForm : MyFormBase
	{
		/// <summary>
		/// Returns nothing. Wherever a branch shrinks the font for English (En()), it reads the old
		/// size first and restores it with Lib.SetFontSize right after the string, so later text
		/// keeps its normal size.
		/// </summary>
		private void DrawMembersAndReports(Graphics g)
		{
			// Group info reuses the list layout only when scrollValue_ is 1. In that case the row
			// loop below starts at index 0 instead of at scrollValue_.
			if (type_ == TYPE_MEMBERLIST || type_ == TYPE_OFFERLIST || (type_ == TYPE_GROUPINFO && scrollValue_ == 1))
			{	//メンバー一覧, 人材一覧
				int w = 218;
				int h = 196;
				
				int ysft = 8;
				// maxc is the number of rows drawn at once; rows are 18 px apart (y += 18 in the
				// loop).
				int maxc = 7;
				
				string title = System.String.Empty;
				if (type_ == TYPE_MEMBERLIST || type_ == TYPE_GROUPINFO)
				{
					title = "ｸﾞﾙｰﾌﾟﾒﾝﾊﾞｰ";
				}
				else
				{
					title = "契約可能な人材";
				}
				
				if (type_ == TYPE_GROUPINFO)
				{
					w = 218;
					h = 186;
				}
				else
				{
					// Member and offer lists pass a taller header offset (21) to DrawWindow than
					// group info does (8).
					ysft = 21;
				}
				
				// page_ and list2_.Length give DrawWindow its paging; list2_[page_] then picks
				// which column set this page shows.
				int[] win = DrawWindow(g, w, h, title, 8, 24, ysft, 80, WNDFLAG_BOX, page_, list2_.Length);
				
				int x = win[WNDRET_BOX_LEFT] + 10;
				int y = GetBoxHeaderY(win[WNDRET_BOX_TOP]);
				
				// decide selects the column set for both the header row and every character row: 0
				// name and contract/pay, 1 mechanic stats, 2 driver stats with short names, 3 main
				// stats with no name, 4 level and level-up cost, 5 pay.
				int decide = list2_[page_];
				
				if (type_ == TYPE_GROUPINFO)
				{
					// Group info draws a scroll bar of 2 entries with 1 visible, independent of
					// list1_'s length.
					DrawScroll(g, win, 2, 1, 0, TOUCH_MASK_USER);
				}
				else
				{
					int count = list1_.Length;
					// When the list has exactly maxc-1 entries and begins with a section header
					// (code -10 or lower), that header is left out of the scroll count; e.g. 6
					// entries starting with -10 give count 5.
					if (list1_.Length + 1 == maxc && list1_[0] <= -10)
					{
						count--;
					}
					
					DrawScroll(g, win, count, maxc, 0, TOUCH_MASK_USER);
				}
				
				y = GetBoxHeaderY(win[WNDRET_BOX_TOP]);
				
				g.SetColor(Graphics.GetColorOfRGB(0, 100, 200));
				
				if(decide == 0)
				{//名前
					g.DrawString("名前", win[WNDRET_BOX_LEFT] + 20, y);
				}
				else if (decide == 1)
				{
					g.DrawString("名前", win[WNDRET_BOX_LEFT] + 20, y);
					// Columns are right-anchored: column i sits (Length-i-1)*29 px left of the box
					// right edge minus 6, so the last stat is nearest the edge; with 3 stats and a
					// right edge of 220, x2 is 156, 185 and 214.
					for (int i = 0; i < Character.MECHANIC_STATUS.Length; ++i)
					{
						int stype = Character.MECHANIC_STATUS[i];
						int x2 = win[WNDRET_BOX_RIGHT] - 6 - (Character.MECHANIC_STATUS.Length - i - 1) * 29;
						Font f = g.GetFont();
						int oldsize = f.GetSize();
						int sft = 0;
						// In English the labels use size 10, and the label whose STATUSNAME entry
						// is 技術 moves 3 px right.
						if(En())
						{
							Lib.SetFontSize(g, f, 10);
							if(Character.STATUSNAME[stype] == "技術")
							{
								sft = 3;
							}
						}
						// Header labels are centered 12 px left of x2 (edge minus 6), while the
						// row values below are right-aligned at an x2 of edge minus 10.
						g.DrawString(Character.STATUSNAME[stype], x2 - 12 + sft, y, Graphics.HCENTER);
						Lib.SetFontSize(g, f, oldsize);
					}
				}
				else if (decide == 2)
				{
					g.DrawString("名前", win[WNDRET_BOX_LEFT] + 20, y);
					
					for (int i = 0; i < Character.DRIVER_STATUS.Length; ++i)
					{
						int stype = Character.DRIVER_STATUS[i];
						// Driver columns use 35 px spacing and a 20 px margin, and the row values
						// below are drawn at x2-4 with the same spacing.
						int x2 = win[WNDRET_BOX_RIGHT] - 20 - (Character.DRIVER_STATUS.Length - i - 1) * 35;
						g.DrawString(Character.STATUSNAME[stype], x2, y, Graphics.RIGHT);
					}
				}
				else if(decide == 3)
				{
					for (int i = 0; i < Character.MAIN_STATUS.Length; ++i)
					{
						int stype = Character.MAIN_STATUS[i];
						// Same placement as the mechanic header, but there is no name label
						// because rows in this set draw no name.
						int x2 = win[WNDRET_BOX_RIGHT] - 6 - (Character.MAIN_STATUS.Length - i - 1) * 29;
						Font f = g.GetFont();
						int oldsize = f.GetSize();
						int sft = 0;
						if(En())
						{
							Lib.SetFontSize(g, f, 10);
							if(Character.STATUSNAME[stype] == "魅力")
							{
								sft = 3;
							}
							if(Character.STATUSNAME[stype] == "技術")
							{
								sft = 4;
							}
						}
						g.DrawString(Character.STATUSNAME[stype], x2 - 12 + sft, y, Graphics.HCENTER);
						Lib.SetFontSize(g, f, oldsize);
					}
				}
				else if (decide == 4)
				{
					g.DrawString("名前", win[WNDRET_BOX_LEFT] + 20, y);
					g.DrawString("現在", win[WNDRET_BOX_RIGHT] - 40, y, Graphics.RIGHT);
					// A sprite from resCom_ (index 45) heads the level-up cost column instead of a
					// text label.
					apdat_.resCom_.DrawSeb(g, win[WNDRET_BOX_RIGHT] - 24, y - 2, 45);
				}
				else if (decide == 5)
				{
					g.DrawString("名前", win[WNDRET_BOX_LEFT] + 20, y);
					// arg1_ of 0 or 1 labels the pay column 契約金 (contract fee), otherwise 月給
					// (monthly pay); rows use the same arg1_ test to decide whether to add a 月給
					// tag.
					if(arg1_ == 0 || arg1_ == 1)
					{
						g.DrawString("契約金", win[WNDRET_BOX_RIGHT] - 10, y, Graphics.RIGHT);
					}
					else
					{
						g.DrawString("月給", win[WNDRET_BOX_RIGHT] - 10, y, Graphics.RIGHT);
					}
				}
				
				// Rows start 6 px below the box top (4 more for group info); the header row was
				// placed separately through GetBoxHeaderY.
				y = win[WNDRET_BOX_TOP] + 6;
				
				if (type_ == TYPE_GROUPINFO)
				{
					y += 4;
				}
				
				// An empty list draws no rows, and only the offer list shows the "no applications"
				// message.
				if (list1_.Length == 0)
				{
					g.SetColor(Graphics.GetColorOfRGB(20, 20, 20));
					
					if(type_ == TYPE_OFFERLIST)
					{
						g.DrawString("応募が一件もありません", 120, y + 4, Graphics.HCENTER);
					}
				}
				
				// cnt is the first list index drawn and select the index to highlight. Group info
				// starts at 0 and registers row i with touch id i+1 (ysft2), so select_ is shifted
				// back by one to compare with list indices.
				int cnt = scrollValue_;
				int select = select_;
				int ysft2 = 0;
				if (type_ == TYPE_GROUPINFO)
				{
					cnt = 0;
					select = select_ - 1;
					ysft2 = 1;
				}
				
				// The bound stays scrollValue_ + maxc even when cnt is reset, so group info
				// (scrollValue_ 1) walks indices 0 to 7, eight rows, and stops early at the end of
				// list1_.
				for (int i = cnt; i < scrollValue_ + maxc; i++, y += 18)
				{
					if (i >= list1_.Length)
					{
						break;
					}
					
					// Codes of -10 or lower are section headers and are never highlighted;
					// character rows and the -1/-2 action rows can be.
					if (select == i && list1_[select] > -10) // ホバー要素
					{
						g.SetColor(AppData.COLOR_SELECT_BG);
						// The highlight spans from x-1 to 10 px inside the box right edge, the
						// same rectangle used for the touch area below.
						g.FillRect(x - 1, y - 1, win[WNDRET_BOX_RIGHT] - 10 - x + 2, 14);
					}
					
					// Every row gets a touch area with id TOUCH_MASK_USER | (i + ysft2), since +
					// binds tighter than |. Only selectable rows get TouchOption.Create(16).
					if (list1_[i] > -10)
					{
						GameView.AddTouch(g, 11, x - 1, y - 1, win[WNDRET_BOX_RIGHT] - 10 - x + 2, 14, TOUCH_MASK_USER | i + ysft2, TouchOption.Create(16));
					}
					else
					{
						GameView.AddTouch(g, 11, x - 1, y - 1, win[WNDRET_BOX_RIGHT] - 10 - x + 2, 14, TOUCH_MASK_USER | i + ysft2);
					}
					
					// dt is a list code: 0 and above index apdat_.characters_, -1 and -2 are the
					// hire-driver and hire-mechanic commands, and anything lower draws a section
					// header band.
					int dt = list1_[i];
					if (dt < 0)
					{
						g.SetColor(Graphics.GetColorOfRGB(0, 0, 255));
						if (dt == -1)
						{
							g.DrawString("ﾄﾞﾗｲﾊﾞｰと契約する", win[WNDRET_BOX_LEFT] + 20, y);
						}
						else if (dt == -2)
						{
							g.DrawString("ﾒｶﾆｯｸを雇用する", win[WNDRET_BOX_LEFT] + 20, y);
						}
						else
						{
							// Header rows get a pale yellow band inset 7 px on each side, with a
							// grey underline at y+14.
							int rx = win[WNDRET_BOX_LEFT] + 2 + 5;
							int rx2 = win[WNDRET_BOX_RIGHT] - 2 - 5;
							g.SetColor(Graphics.GetColorOfRGB(255, 255, 200));
							g.FillRect(rx, y - 2, rx2 - rx, 16);
							g.SetColor(Graphics.GetColorOfRGB(0, 100, 200));
							
							// Codes -10 to -14 label driver sections, -15 to -19 mechanic sections
							// and -100/-101 group sections; any other code below -2 gets the band
							// but no label.
							if (-10 >= dt && dt > -15)
							{
								g.DrawString("ﾄﾞﾗｲﾊﾞｰ", win[WNDRET_BOX_LEFT] + 20, y);
							}
							else if (-15 >= dt && dt > -20)
							{
								g.DrawString("ﾒｶﾆｯｸ", win[WNDRET_BOX_LEFT] + 20, y);
							}
							else if (dt == -100 || dt == -101)
							{
								g.DrawString("ｸﾞﾙｰﾌﾟ", win[WNDRET_BOX_LEFT] + 20, y);
							}
							
							g.SetColor(Graphics.GetColorOfRGB(153, 153, 153));
							g.DrawLine(rx, y + 14, rx2 - 1, y + 14, 1.0f);
							
							// gno is the group badge index: -dt % 5 - 1 maps -10 to -1 (no badge),
							// -11 to 0, -12 to 1, -15 to -1 and -16 to 0, and -100/-101 are forced
							// to 0 and 1.
							int gno = -dt % 5 - 1;
							if (dt == -100)
							{
								gno = 0;
							}
							if (dt == -101)
							{
								gno = 1;
							}
							
							// The badge appears only when more than one group exists; its frame is
							// team color * 2 + gno, giving two consecutive frames per team color.
							if (gno >= 0 && apdat_.groups_.Length > 1)
							{
								apdat_.resRoom_.DrawSeb(g, rx2 - 14, y - 2, 20, apdat_.teamData_[0].color_ * 2 + gno);
							}
						}
					}
					else
					{
						// Character rows draw a small figure at the row's left before the columns
						// chosen by decide.
						Character cs = apdat_.characters_[dt];
						apdat_.DrawHuman(g, x + 5, y + 12, 0, 0, cs.id_, 0, -1, apdat_.teamData_[0].color_);
						
						if (decide == 0) // 名前/契約
						{
							g.SetColor(Graphics.GetColorOfRGB(20, 20, 20));
							g.DrawString(cs.name_, win[WNDRET_BOX_LEFT] + 20, y);
							// Check(4) characters show their remaining contract months; the others
							// show monthly pay from cost_.
							if (cs.Check(4))
							{
								g.SetColor(Graphics.GetColorOfRGB(0, 100, 200));
								g.DrawString("残り", win[WNDRET_BOX_RIGHT] - 34, y, Graphics.RIGHT);
								g.SetColor(Graphics.GetColorOfRGB(20, 20, 20));
								g.DrawString(LT("<0>ヶ月", cs.contract_), win[WNDRET_BOX_RIGHT] - 10, y, Graphics.RIGHT);
							}
							else
							{
								g.SetColor(Graphics.GetColorOfRGB(0, 100, 200));
								g.DrawString("月給", win[WNDRET_BOX_RIGHT] - 34, y, Graphics.RIGHT);
								g.SetColor(Graphics.GetColorOfRGB(20, 20, 20));
								g.DrawString(YEN("万", cs.cost_), win[WNDRET_BOX_RIGHT] - 10, y, Graphics.RIGHT);
							}
						}
						else if (decide == 1) // 名前/整備場
						{
							g.SetColor(Graphics.GetColorOfRGB(20, 20, 20));
							g.DrawString(cs.name_, win[WNDRET_BOX_LEFT] + 20, y);
							
							g.SetColor(Graphics.GetColorOfRGB(20, 20, 20));
							for (int j = 0; j < Character.MECHANIC_STATUS.Length; ++j)
							{
								int stype = Character.MECHANIC_STATUS[j];
								int x2 = win[WNDRET_BOX_RIGHT] - 10 - (Character.MECHANIC_STATUS.Length - j - 1) * 29;
								g.SetColor(Graphics.GetColorOfRGB(20, 20, 20));
								int sval = cs.status_[stype];
								g.DrawString(JString.ValueOf(sval), x2, y, Graphics.RIGHT);
							}
						}
						else if (decide == 2) // 名前/ドラずく
						{
							g.SetColor(Graphics.GetColorOfRGB(20, 20, 20));
							// This column set prints omit_ instead of name_.
							g.DrawString(cs.omit_, win[WNDRET_BOX_LEFT] + 20, y);
							g.SetColor(Graphics.GetColorOfRGB(128, 128, 128));
							for (int j = 0; j < Character.DRIVER_STATUS.Length; ++j)
							{
								int stype = Character.DRIVER_STATUS[j];
								int x2 = win[WNDRET_BOX_RIGHT] - 20 - (Character.DRIVER_STATUS.Length - j - 1) * 35;
								int sval = cs.status_[stype];
								// Stat numbers are drawn as images only for Check(4) characters;
								// the others get a dash in every column.
								if(cs.Check(4))
								{
									apdat_.DrawNumImage(g, 60, sval, x2 - 4, y + 2, 0, Graphics.RIGHT);
								}
								else
								{
									g.DrawString("－", x2 - 4, y, Graphics.RIGHT);
								}
							}
						}
						else if (decide == 3) // 名前/レーサー
						{
							g.SetColor(Graphics.GetColorOfRGB(20, 20, 20));
							for (int j = 0; j < Character.MAIN_STATUS.Length; ++j)
							{
								int stype = Character.MAIN_STATUS[j];
								int x2 = win[WNDRET_BOX_RIGHT] - 10 - (Character.MAIN_STATUS.Length - j - 1) * 29;
								g.SetColor(Graphics.GetColorOfRGB(20, 20, 20));
								int sval = cs.status_[stype];
								// For Check(8) characters a zero stat shows as a dash; other
								// values and other characters show the number.
								if (cs.Check(8) && sval == 0)
								{
									g.DrawString("－", x2, y, Graphics.RIGHT);
								}
								else
								{
									g.DrawString(JString.ValueOf(sval), x2, y, Graphics.RIGHT);
								}
							}
						}
						else if (decide == 4) // 名前/レベル
						{
							g.SetColor(Graphics.GetColorOfRGB(20, 20, 20));
							g.DrawString(cs.name_, win[WNDRET_BOX_LEFT] + 20, y);
							// Level and level-up cost appear only for Check(8) characters, and a
							// maxed level shows the level with no cost.
							if (cs.Check(8))
							{
								if (GameDefines.ISForShenHe)
								{
									g.DrawString(LT("等级") + cs.level_, win[WNDRET_BOX_RIGHT] - 40, y, Graphics.RIGHT);
								}
								else
								{
									g.DrawString(LT("Lv.") + cs.level_, win[WNDRET_BOX_RIGHT] - 40, y, Graphics.RIGHT);
								}
								if (!cs.CheckLevelMax())
								{
									int gives = cs.GetLevelupData();
									// The cost image style changes from 44 to 63 when the cost is
									// greater than save_.ints[22], the same comparison the member
									// card uses below.
									if(gives > apdat_.save_.ints[22])
									{
										apdat_.DrawNumImage(g, 63, cs.GetLevelupData(), win[WNDRET_BOX_RIGHT] - 10, y, 0, Graphics.RIGHT);
									}
									else
									{
										apdat_.DrawNumImage(g, 44, cs.GetLevelupData(), win[WNDRET_BOX_RIGHT] - 10, y, 0, Graphics.RIGHT);
									}
								}
							}
						}
						else if (decide == 5) // 名前/給料
						{
							g.SetColor(Graphics.GetColorOfRGB(20, 20, 20));
							g.DrawString(cs.name_, win[WNDRET_BOX_LEFT] + 20, y);
							
							// A negative cost_ is shown in blue with the 持込 tag, as the positive
							// amount -cost_.
							if (cs.cost_ < 0)
							{
								g.SetColor(Graphics.GetColorOfRGB(0, 0, 255));
								g.DrawString("持込", win[WNDRET_BOX_RIGHT] - 34, y, Graphics.RIGHT);
								g.DrawString(YEN("万", -cs.cost_), win[WNDRET_BOX_RIGHT] - 10, y, Graphics.RIGHT);
							}
							else
							{
								if (arg1_ == 0 || arg1_ == 1)
								{
									if (cs.Check(8))
									{
										g.SetColor(Graphics.GetColorOfRGB(0, 100, 200));
										g.DrawString("月給", win[WNDRET_BOX_RIGHT] - 34, y, Graphics.RIGHT);
									}
								}
								g.SetColor(Graphics.GetColorOfRGB(20, 20, 20));
								// The amount turns red when it is greater than save_.lngs[0]. The
								// hire card, the re-contract fee and the parts cost use the same
								// test.
								if (apdat_.save_.lngs[0] < cs.cost_)
								{
									g.SetColor(Graphics.GetColorOfRGB(255, 0, 0));
								}
								
								g.DrawString(YEN("万", cs.cost_), win[WNDRET_BOX_RIGHT] - 10, y, Graphics.RIGHT);
							}
						}
						
						// Every draw of a new applicant in the offer list adds one to
						// list3_[cs.id_] and shows the badge sprite at the row's left.
						if(cs.new_ && type_ == TYPE_OFFERLIST)
						{
							apdat_.resCom_.DrawSeb(g, x - 6, y - 2, 16);
							list3_[cs.id_] = list3_[cs.id_] + 1;
						}
					}
					
					// The cursor sprite is drawn after the row contents so it overlays them, and
					// only on selectable rows.
					if (select == i && list1_.Length > 0 && list1_[select] > -10)
					{
						apdat_.resCom_.seb[1].Draw(g, x - 10, y + 6, apdat_.resCom_.img, -1);
					}
				}
				
				if (type_ == TYPE_MEMBERLIST || type_ == TYPE_OFFERLIST)
				{
					y = GetBoxFooterY(win[WNDRET_BOX_BOTTOM]);
					
					// An empty offer list skips the "touch for details" hint.
					if(type_ == TYPE_OFFERLIST && list1_.Length == 0)
					{}
					else
					{
						g.SetColor(Graphics.GetColorOfRGB(0, 100, 200));
						g.DrawString("タッチで詳細を見ます", 120, y, Graphics.HCENTER);
					}
				}
			}
			else if (type_ == TYPE_OFFER || type_ == TYPE_LAYOFF || type_ == TYPE_MEMBER || type_ == TYPE_RECONTRACT)
			{	//人材雇用, 人材解雇, メンバー, 契約更新
				// The one-character card serves hiring, lay-off, member view and re-contract; the
				// title defaults to the hiring one.
				string title = "人材雇用";
				if(type_ == TYPE_LAYOFF)
				{
					title = "解雇";
				}
				else if(type_ == TYPE_MEMBER)
				{
					title = "ﾒﾝﾊﾞｰ";
				}
				else if(type_ == TYPE_RECONTRACT)
				{
					title = "契約更新";
				}
				
				int ysft = 20;
				
				int[] win;
				
				// Re-contract shows a single character without paging; the other views page
				// through list1_ with page_.
				if(type_ == TYPE_RECONTRACT)
				{
					win = DrawWindow(g, 218, 150+ysft, title, 8, 8, 21, 80, WNDFLAG_BOX);
				}
				else
				{
					win = DrawWindow(g, 218, 150+ysft, title, 8, 8, 21, 80, WNDFLAG_BOX, page_, list1_.Length);
				}
				
				int x = win[WNDRET_BOX_LEFT] + 10;
				int y = GetBoxHeaderY(win[WNDRET_BOX_TOP]);
				
				y = GetBoxHeaderY(win[WNDRET_BOX_TOP]);
				// The card layout starts 15 px below the box top.
				y = win[WNDRET_BOX_TOP] + 15;
				
				// list1_[page_] is the character id shown, so page_ must index into list1_.
				Character cs = apdat_.characters_[list1_[page_]];
				
				// Here list2_ is indexed by character id and counts the draws of a new applicant's
				// badge, as list3_ does in the offer list.
				if(cs.new_ && type_ == TYPE_OFFER)
				{
					apdat_.resCom_.DrawSeb(g, x - 10, win[WNDRET_BOX_TOP] - 1, 16);
					list2_[cs.id_] = list2_[cs.id_] + 1;
				}
				
				// DrawHuman gets body type 1 for Check(4) characters and 8 otherwise; GetBodyFrame
				// picks its frame from loopCounter_.
				int type = 8;
				if(cs.Check(4))
				{
					type = 1;
				}
				int lx = 120;
				int posx = x + 20;
				int posy = y + 18 + 4;
				apdat_.DrawHuman(g, posx, posy, type, apdat_.GetBodyFrame(type, loopCounter_), cs.id_, 8, -1, apdat_.teamData_[0].color_);
				// centx is the middle of the area between lx (120) and the box margin; with a
				// right edge of 226 it is 120 + 96/2 = 168.
				int centx = lx + (win[WNDRET_BOX_RIGHT] - 10 - lx) / 2;
				int centy = y;
				g.SetColor(Graphics.GetColorOfRGB(20, 20, 20));
				g.DrawString(cs.name_, posx + 5, centy, Graphics.HCENTER);
				
				if (type_ == TYPE_LAYOFF || type_ == TYPE_MEMBER)
				{
					// Lay-off and member views add the group badge (team color * 2 + GetGroup()),
					// but only when several groups exist.
					if (apdat_.groups_.Length > 1)
					{
						apdat_.resRoom_.DrawSeb(g, centx - 20, centy - 2, 20, apdat_.teamData_[0].color_ * 2 + cs.GetGroup());
					}
				}
				
				g.SetColor(Graphics.GetColorOfRGB(0, 100, 200));
				// Check(8) selects the ﾒｶﾆｯｸ label, anything else the ﾄﾞﾗｲﾊﾞｰ label.
				if (cs.Check(8))
				{
					g.DrawString("ﾒｶﾆｯｸ", centx - 10, centy);
				}
				else
				{
					g.DrawString("ﾄﾞﾗｲﾊﾞｰ", centx - 10, centy);
				}
				
				centy += 16;
				
				centy += 4;
				
				// Check(4) characters show their home for hire and re-contract, and their
				// remaining contract months otherwise. Other characters show their level, with the
				// 等级 prefix when GameDefines.ISForShenHe is set.
				if (cs.Check(4))
				{
					if (type_ == TYPE_OFFER || type_ == TYPE_RECONTRACT)
					{
						g.SetColor(Graphics.GetColorOfRGB(0, 100, 200));
						g.DrawString(LT("<0>出身", cs.home_), centx, centy, Graphics.HCENTER);
					}
					else
					{
						g.SetColor(Graphics.GetColorOfRGB(0, 100, 200));
						Font f = g.GetFont();
						int size = f.GetSize();
						if(En())
						{
							Lib.SetFontSize(g, f, 10);
						}
						g.DrawString("残り契約", lx, centy + (En()?1:0) );
						Lib.SetFontSize(g, f, size);
						g.SetColor(Graphics.GetColorOfRGB(20, 20, 20));
						g.DrawString(LT("<0>ヶ月", cs.contract_), win[WNDRET_BOX_RIGHT] - 10, centy, Graphics.RIGHT);
					}
				}
				else
				{
					g.SetColor(Graphics.GetColorOfRGB(0, 100, 200));
					g.SetColor(Graphics.GetColorOfRGB(20, 20, 20));
					if (!GameDefines.ISForShenHe)
					{
						g.DrawString(LT("Lv.") + cs.level_, win[WNDRET_BOX_RIGHT] - 10, centy, Graphics.RIGHT);
					}
					else
					{
						g.DrawString(LT("等级") + cs.level_, win[WNDRET_BOX_RIGHT] - 10, centy, Graphics.RIGHT);
					}
				}
				
				centy += 16;
				
				// Pay line: Check(8) characters show monthly pay, a negative cost_ shows the
				// amount brought in, and the rest show the contract fee. Only the hire view turns
				// an amount above save_.lngs[0] red.
				if (cs.Check(8))
				{
					g.SetColor(Graphics.GetColorOfRGB(0, 100, 200));
					g.DrawString("  月給", lx - 9, centy);
					g.SetColor(Graphics.GetColorOfRGB(20, 20, 20));
					if (type_ == TYPE_OFFER && apdat_.save_.lngs[0] < cs.cost_)
					{
						g.SetColor(Graphics.GetColorOfRGB(255, 0, 0));
					}
					g.DrawString(YEN("万", cs.cost_), win[WNDRET_BOX_RIGHT] - 10, centy, Graphics.RIGHT);
				}
				else if(cs.cost_ < 0)
				{
					g.SetColor(Graphics.GetColorOfRGB(0, 100, 200));
					g.DrawString("持込金", lx, centy);
					g.SetColor(Graphics.GetColorOfRGB(0, 0, 255));
					g.DrawString(YEN("万", -cs.cost_), win[WNDRET_BOX_RIGHT] - 10, centy, Graphics.RIGHT);
				}
				else
				{
					g.SetColor(Graphics.GetColorOfRGB(0, 100, 200));
					g.DrawString("契約金", lx, centy);
					g.SetColor(Graphics.GetColorOfRGB(20, 20, 20));
					if (type_ == TYPE_OFFER && apdat_.save_.lngs[0] < cs.cost_)
					{
						g.SetColor(Graphics.GetColorOfRGB(255, 0, 0));
					}
					g.DrawString(YEN("万", cs.cost_), win[WNDRET_BOX_RIGHT] - 10, centy, Graphics.RIGHT);
				}
				
				// The stat grid sits 32+2+ysft px above the box bottom in rows of three: stat i
				// goes to column i % 3 and row i / 3, 16 px apart, so stat 4 is column 1, row 1.
				y = win[WNDRET_BOX_BOTTOM] - 32 - 2 - ysft;
				
				int len = Character.MAIN_STATUS.Length;
				
				for (int i = 0; i < len; ++i)
				{
					int stype = Character.MAIN_STATUS[i];
					int[] dx = apdat_.GetEvenlyDivisionArea(win[WNDRET_BOX_LEFT] + 10, win[WNDRET_BOX_RIGHT] - 10, 10, i % 3, 3);
					centy = y + (i / 3) * 16;
					int stat = cs.status_[stype];
					// Zero stats of Check(8) characters leave their grid cell empty.
					if(cs.Check(8) && stat == 0)
					{
						continue;
					}
					g.SetColor(Graphics.GetColorOfRGB(0, 100, 200));
					Font f = g.GetFont();
					int size = f.GetSize();
					int sft = 0;
					// In English the stat name uses size 11 and the first column moves 4 px left,
					// while every number moves 4 px right.
					if(En())
					{
						Lib.SetFontSize(g, f, 11);
						if(i % 3 == 0)
						{
							sft = -4;
						}
					}
					g.DrawString(Character.STATUSNAME[stype], dx[0] + sft, centy);
					Lib.SetFontSize(g, f, size);
					sft = 0;
					if(En())
					{
						sft = 4;
					}
					apdat_.DrawNumImage(g, 8, stat, dx[1] + sft, centy + 2, 0, Graphics.RIGHT);
				}
				
				y = win[WNDRET_BOX_BOTTOM] - 18;
				
				// Member footer: Check(8) characters show the research data needed for the next
				// level, or -- at max level, colored by the same save_.ints[22] comparison as the
				// list.
				if (type_ == TYPE_MEMBER)
				{
					if (cs.Check(8))
					{
						apdat_.resCom_.DrawSeb(g, win[WNDRET_BOX_LEFT] + 15, y - 2, 16);
						
						int xft = 0;
						if(En())
						{
							xft = -32;
						}
						
						g.SetColor(Graphics.GetColorOfRGB(0, 100, 200));
						// English shifts the whole sentence 32 px left, with a further -4 and -7
						// on the first two pieces.
						g.DrawString("研究ﾃﾞｰﾀを", 124 + xft + (En()?-4:0), y, Graphics.RIGHT);
						if (cs.CheckLevelMax())
						{
							g.SetColor(Graphics.GetColorOfRGB(20, 20, 20));
							g.DrawString("--", 145 + xft + (En()?-7:0), y, Graphics.RIGHT);
						}
						else
						{
							int gives = cs.GetLevelupData();
							if(gives > apdat_.save_.ints[22])
							{
								apdat_.DrawNumImage(g, 63, gives, 145 + xft, y, 0, Graphics.RIGHT);
							}
							else
							{
								apdat_.DrawNumImage(g, 44, gives, 145 + xft, y, 0, Graphics.RIGHT);
							}
						}
						g.SetColor(Graphics.GetColorOfRGB(0, 100, 200));
						g.DrawString("消費して", 148 + xft, y);
					}
				}
				else if (type_ == TYPE_LAYOFF)
				{
					g.SetColor(Graphics.GetColorOfRGB(0, 100, 200));
					g.DrawString(cs.layoffComment_, 120, y, Graphics.HCENTER);
				}
				else if (type_ == TYPE_OFFER)
				{
					g.SetColor(Graphics.GetColorOfRGB(0, 100, 200));
					g.DrawString(cs.employComment_, 120, y, Graphics.HCENTER);
				}
				else if(type_ == TYPE_RECONTRACT)
				{
					g.SetColor(Graphics.GetColorOfRGB(0, 100, 200));
					g.DrawString("更新料", 110, y, Graphics.RIGHT);
					// The fee is red only when it is positive and greater than save_.lngs[0], so a
					// fee of 0 or less is never red.
					int cost = cs.GetReContractCost();
					g.SetColor(Graphics.GetColorOfRGB(20, 20, 20));
					if(cost > 0 && apdat_.save_.lngs[0] < cost)
					{
						g.SetColor(Graphics.GetColorOfRGB(255, 0, 0));
					}
					g.DrawString(YEN("万", cost), 130, y);
				}
				
				y = GetBoxFooterY(win[WNDRET_BOX_BOTTOM]);
				
				g.SetColor(Graphics.GetColorOfRGB(20, 20, 20));
				
				// The bottom command depends on the view. Check(4) members get training; others
				// get level-up, replaced by a plain message at max level.
				if (type_ == TYPE_OFFER)
				{
					DrawCommand(g, "雇用する", 120, y, Graphics.HCENTER, true, 10, true, AppData.GetTouchCommandClick());
				}
				else if (type_ == TYPE_MEMBER)
				{
					if (cs.Check(4))
					{
						DrawCommand(g, "訓練する", 120, y, Graphics.HCENTER, true, 10, true, AppData.GetTouchCommandClick());
					}
					else if(cs.CheckLevelMax())
					{
						g.DrawString("最大レベルに達しています", 120, y, Graphics.HCENTER);
					}
					else
					{
						DrawCommand(g, "レベルアップする", 120, y, Graphics.HCENTER, true, 10, true, AppData.GetTouchCommandClick());
					}
				}
				else if (type_ == TYPE_LAYOFF)
				{
					DrawCommand(g, "解雇する", 120, y, Graphics.HCENTER, true, 10, true, Graphics.GetColorOfRGB(255, 0, 0), AppData.GetTouchCommandClick());
				}
				else if(type_ == TYPE_RECONTRACT)
				{
					int cost = cs.GetReContractCost();
					
					g.SetColor(Graphics.GetColorOfRGB(20, 20, 20));
					
					// An unaffordable fee greys out the re-contract command; select_ 0 and 1
					// choose re-contract or cancel, each with its own dialog-select touch id.
					if(cost > 0 && apdat_.save_.lngs[0] < cost)
					{
						g.SetColor(Graphics.GetColorOfRGB(128, 128, 128));
					}
					
					DrawCommand(g, "再契約する", 80, y, Graphics.HCENTER, select_ == 0, 5, select_ == 0, AppData.GetTouchCommandDLGSelect(0));
					g.SetColor(Graphics.GetColorOfRGB(20, 20, 20));
					DrawCommand(g, "契約を解除", 170, y, Graphics.HCENTER, select_ == 1, 5, select_ == 1, AppData.GetTouchCommandDLGSelect(1));
				}
			}
			else if (type_ == TYPE_REPORT)
			{	//収支報告
				// page_ 0 is the monthly report and 1 the yearly one; the three title placeholders
				// are passed as one tab-separated string such as "月間\t1\t2".
				string[] rts = {"月間", "年間"};
				int[] win = DrawWindow(g, 218, 170, LT("収支報告(<0>) <1>/<2>", LT(rts[page_]) + "\t" + (page_ + 1) + "\t" + (2)),
					8, 24, 21, 80, WNDFLAG_BOX | WNDFLAG_LEFT_ARW | WNDFLAG_RIGHT_ARW);
				
				int bx = win[WNDRET_BOX_LEFT];
				int y = win[WNDRET_BOX_TOP];
				y = GetBoxHeaderY(win[WNDRET_BOX_TOP]);
				
				g.SetColor(Graphics.GetColorOfRGB(0, 100, 200));
				g.DrawString("収入", bx + 83, y);
				g.DrawString("支出", bx + 156, y);
				
				
				y = win[WNDRET_BOX_TOP];
				long suminc = 0;
				long sumexp = 0;
				// recordReports_[page_] holds two arrays, [0] income and [1] expense, each read at
				// indices 0 to 5 (six rows, matching REPORTTEXT).
				long[][] dats = apdat_.recordReports_[page_];
				for (int i = 0; i <= 5; ++i)
				{
					int ty = y + 9 + i * 16;
					string str = AppData.REPORTTEXT[i];
					long inc = dats[0][i];
					long exp = dats[1][i];
					// The totals include every row, even where REPORTFLAGS hides that row's income
					// or expense cell.
					suminc += inc;
					sumexp += exp;
					Font f = g.GetFont();
					int oldsize = f.GetSize();
					if(En())
					{
						Lib.SetFontSize(g, f, 10);
					}
					g.SetColor(Graphics.GetColorOfRGB(0, 100, 200));
					g.DrawString(str, bx + 40, ty, Graphics.RIGHT);
					Lib.SetFontSize(g, f, oldsize);
					// REPORTFLAGS bit 1 shows the income cell and bit 2 the expense cell.
					if((AppData.REPORTFLAGS[i] & 1) != 0)
					{
						g.SetColor(Graphics.GetColorOfRGB(20, 20, 230));
						g.DrawString(YEN("万", inc), bx + 119, ty, Graphics.RIGHT);
					}
					if((AppData.REPORTFLAGS[i] & 2) != 0)
					{
						g.SetColor(Graphics.GetColorOfRGB(230, 20, 20));
						g.DrawString(YEN("万", exp), bx + 197, ty, Graphics.RIGHT);
					}
					
					g.SetColor(Graphics.GetColorOfRGB(240, 240, 255));
					g.DrawLine(bx + 24, ty + 12, win[WNDRET_BOX_RIGHT] - 6, ty + 12, 1.0f);
				}
				
				y = GetBoxFooterY(win[WNDRET_BOX_BOTTOM]);
				g.SetColor(Graphics.GetColorOfRGB(20, 20, 20));
				g.DrawString("合計", bx + 40, y, Graphics.RIGHT);
				g.SetColor(Graphics.GetColorOfRGB(20, 20, 230));
				g.DrawString(YEN("万", suminc), bx + 119, y, Graphics.RIGHT);
				g.SetColor(Graphics.GetColorOfRGB(230, 20, 20));
				g.DrawString(YEN("万", sumexp), bx + 197, y, Graphics.RIGHT);
			}
			else if (type_ == TYPE_SETUP)
			{	//走行テスト
				// Test-run screen: value1_ moves the car and value2_ scrolls the road, both
				// updated near the end of this branch; page_ 4 shows the run's result time once
				// frame_ passes 20.
				Character driver = apdat_.characters_[human_.driver_];
				
				int ysft = 0;
				// value3_ of 1 adds a 16 px band to the window for the aura line below the track.
				if(value3_ == 1)
				{
					ysft = 16;
				}
				
				int[] win = DrawWindow(g, 202, 155 + ysft, LT("<0> 走行中", driver.name_), 8, 8, 18 + ysft, 80, WNDFLAG_BOX);
				
				int bx = win[WNDRET_BOX_LEFT];
				int y = win[WNDRET_BOX_TOP];
				
				// Sky, road and times are clipped to the inside of the box until ClearClip, before
				// the corner sprites are drawn.
				g.SetClip(win[WNDRET_BOX_LEFT] + 2, win[WNDRET_BOX_TOP] + 2, win[WNDRET_BOX_RIGHT] - win[WNDRET_BOX_LEFT] - 4, win[WNDRET_BOX_BOTTOM] - win[WNDRET_BOX_TOP] - 4);
				y = win[WNDRET_BOX_BOTTOM] - 38;
				int t1 = win[WNDRET_BOX_BOTTOM] - 40;
				int yprog = t1 - win[WNDRET_BOX_TOP];
				// Each pixel row of the sky is eased from (107,224,255) at the top toward
				// (229,251,255) over yprog rows.
				for (int i = win[WNDRET_BOX_TOP]; i < t1; ++i)
				{
					int r = Graph.Easing(107, 229, yprog, i - win[WNDRET_BOX_TOP]);
					int g2 = Graph.Easing(224, 251, yprog, i - win[WNDRET_BOX_TOP]);
					int b = Graph.Easing(255, 255, yprog, i - win[WNDRET_BOX_TOP]);
					g.SetColor(Graphics.GetColorOfRGB(r, g2, b));
					g.DrawLine(win[WNDRET_BOX_LEFT], i, win[WNDRET_BOX_RIGHT], i, 1.0f);
				}
				// Road tiles repeat every 64 px. Starting at bx-20 minus value2_ % 64 scrolls them
				// left as value2_ grows, and they wrap; value2_ 70 starts them 6 px further left.
				int ix = bx - 20 - (value2_ % 64);
				
				for (int i = ix; i < win[WNDRET_BOX_RIGHT]; i += 64)
				{
					apdat_.resChip_[1].DrawSeb(g, i, y, 0, 8);
					apdat_.resChip_[1].DrawSeb(g, i + 20, y + 15, 0, 0);
					apdat_.resChip_[1].DrawSeb(g, i, y + 20, 0, 0);					
					apdat_.resChip_[0].DrawSeb(g, i, y, apdat_.chipModels_[25].seb_, 7);
				}
				
				// The car's screen x is distance minus scroll, so while value2_ follows value1_
				// the car stays at gotox.
				int cx = win[WNDRET_BOX_LEFT] - 20 + value1_ - value2_;
				int cy = y + 39;
				int aura = 0;
				// useAuraType_ 4 is also the case that shows the "aura activated" text below;
				// every other value passes 16 as DrawCar's last argument.
				if(driver.useAuraType_ != 4)
				{
					aura = 16;
				}
				
				apdat_.DrawCar(g, cx, cy, human_.car_.GetData(), 1, human_.color_, human_.driver_, loopCounter_, human_.car_.GetTire(), 2, aura);
				
				// On page 4 the speech bubble follows mode_: 0 gives 4, 1 gives 2, 2 gives 3, 3
				// gives 5, and any other mode passes -1.
				if (page_ == 4)
				{
					int no = -1;
					if(mode_ == 0)
					{
						no = 4;
					}
					else if(mode_ == 1)
					{
						no = 2;
					}
					else if(mode_ == 2)
					{
						no = 3;
					}
					else if(mode_ == 3)
					{
						no = 5;
					}
					apdat_.DrawFukidashi(g, cx, cy - 16, no, 1);
				}
				
				// With useAuraType_ 4, frames 13 and 14 of page 0 show bubble 21; the undecided
				// bonus numbers shake over frames 13 to 15.
				if(driver.useAuraType_ == 4 && page_ == 0 && 12 < frame_ && frame_ < 15)
				{
					apdat_.DrawFukidashi(g, cx, cy - 16, 21, 1);
				}
				
				if(page_ == 4 && frame_ > 20)
				{
					g.SetColor(Graphics.GetColorOfRGB(255, 255, 255));
					g.DrawStringBold(apdat_.GetTimeString(result_), 120, cy - 23, Graphics.GetColorOfRGB(0, 0, 255), Graphics.HCENTER);
				}
				
				g.SetColor(Graphics.GetColorOfRGB(255, 255, 255));
				g.DrawStringBold("ﾄｯﾌﾟﾀｲﾑ", win[WNDRET_BOX_RIGHT] - 5 - 50, win[WNDRET_BOX_TOP] + 5, Graphics.GetColorOfRGB(0, 100, 200), Graphics.RIGHT);
				string ttimestr = "--:--:--";
				// An arg3_ of -1 leaves the top time as --:--:--.
				if(arg3_ != -1)
				{
					ttimestr = apdat_.GetTimeString(arg3_);
				}
				g.SetColor(Graphics.GetColorOfRGB(255, 255, 255));
				g.DrawStringBold(ttimestr, win[WNDRET_BOX_RIGHT] - 5, win[WNDRET_BOX_TOP] + 5, Graphics.GetColorOfRGB(20, 20, 20), Graphics.RIGHT);
				
				g.ClearClip();
				
				apdat_.resCom_.DrawSeb(g, win[WNDRET_BOX_LEFT] + 2, win[WNDRET_BOX_TOP] + 2, 2, 4);
				apdat_.resCom_.DrawSeb(g, win[WNDRET_BOX_RIGHT] - 4, win[WNDRET_BOX_TOP] + 2, 2, 5);
				
				
				// The car advances 13 px per draw. Once it passes gotox (box middle minus 40),
				// value2_ follows it, until page 4 has run 10 frames; after that the scroll stops
				// and the car drives on.
				value1_ += 13;
				int gotox = win[WNDRET_BOX_LEFT] + (win[WNDRET_BOX_RIGHT] - win[WNDRET_BOX_LEFT])/2 - 40;
				
				if(gotox < value1_)
				{
					if(page_ < 4 || frame_ < 10)
					{
						value2_ = value1_ - gotox;
					}
				}
				
				y = GetBoxFooterY(win[WNDRET_BOX_BOTTOM]);
				
				if(value3_ == 1)
				{
					// The aura line shows through page 2 and the first 10 frames of page 3: the
					// activated message for useAuraType_ 4, otherwise a command to use the aura.
					if(page_ < 3 || (page_ == 3 && frame_ < 10))
					{					
						if(driver.useAuraType_ == 4)
						{
							g.SetColor(Graphics.GetColorOfRGB(0, 100, 200));
							g.DrawString("ｵｰﾗを発動しました!!", 120, y, Graphics.HCENTER);
						}
						else
						{
							g.SetColor(Graphics.GetColorOfRGB(0, 100, 200));
							DrawCommand(g, "ｵｰﾗを使ってﾎﾞｰﾅｽ上昇", 120, y, Graphics.HCENTER, true, 5, false, AppData.GetTouchCommandClick());
						}
					}
					
					// The extra 16 px keeps the stats clear of the aura line.
					y += ysft;
				}
				
				g.SetColor(Graphics.GetColorOfRGB(0, 100, 200));
				g.DrawString("ﾏｼﾝ性能", win[WNDRET_BOX_LEFT] + 5 + 3, y + 16);
				g.DrawString(" ﾎﾞｰﾅｽ", win[WNDRET_BOX_LEFT] + 5, y + 32);
				
				// Shows three car stats (0, 1, 2), each with a bonus below it; list1_[i] is the
				// final bonus for stat i.
				int[] los = {0, 1, 2};
				for (int i = 0; i < los.Length; ++i)
				{
					int[] po = apdat_.GetEvenlyDivisionArea(win[WNDRET_BOX_LEFT] + 20, win[WNDRET_BOX_RIGHT], 0, i, los.Length);
					cx = po[0] + (po[1] - po[0])/2;
					cy = y + 1 + 16;
					g.SetColor(Graphics.GetColorOfRGB(0, 100, 200));
					g.DrawString(CarData.STATUSNAME[los[i]], cx, y, Graphics.HCENTER);
					g.SetColor(Graphics.GetColorOfRGB(20, 20, 20));
					apdat_.DrawNumImage(g, 8, human_.car_.GetStatus(los[i], true, false), cx, cy + 2, 0, Graphics.HCENTER);
					cy += 16;
					
					int bonus = list1_[i];
					apdat_.resCom_.DrawSeb(g, cx - 21, cy, 24, 11);
					
					// Stats whose phase is past (i < page_) show the final bonus with a hop
					// counted in list4_[i]: up 5 px over frames 0 to 4, then back down over 5 to
					// 9. From frame 10 a marker appears when save_.ints[INT_ROGIC1 + i] is
					// positive and below the bonus.
					if (i < page_)
					{
						if(list4_[i] < 5)
						{
							cy = Graph.Easing(cy, cy - 5, 5, list4_[i]);
						}
						else
						{
							cy = Graph.Easing(cy - 5, cy, 5, list4_[i] - 5, -80);
						}
						apdat_.DrawNumImage(g, 24, bonus, cx, cy, 0, Graphics.HCENTER);
						
						if(list4_[i] >= 10)
						{
							if(apdat_.save_.ints[Character.INT_ROGIC1 + i] > 0 && apdat_.save_.ints[Character.INT_ROGIC1 + i] < bonus)
							{
								apdat_.resCom_.DrawSeb(g, cx - 11, cy + 12, 13, 0);
							}
						}
						
						list4_[i]++;
					}
					else
					{
						// Undecided stats show a rolling random number. qlist1_[i] gives a
						// low/high pair; ranges under 5 roll near the final bonus. Wider ranges
						// are stretched downward by len = ClampMin(range / 5, 10), and len is
						// capped at sf so the start ends at 0 or above.
						int sf = qlist1_[i][0];
						int range = qlist1_[i][1] - qlist1_[i][0];
						if(range < 5)
						{
							sf = bonus - 2 + AppData.Random(3);
							range = 5;
						}
						else
						{
							int len = AppData.ClampMin(range / 5, 10);
							if(sf < len)
							{
								len = sf;
							}
							sf -= len;
							range += len;
						}
						
						// The aura shake nudges undecided numbers by +1, +2 and -1 px on frames
						// 13, 14 and 15 of page 0.
						if(driver.useAuraType_ == 4 && page_ == 0 && 12 < frame_)
						{
							if(frame_ == 13)
							{
								cy += 1;
							}
							if(frame_ == 14)
							{
								cy += 2;
							}
							if(frame_ == 15)
							{
								cy -= 1;
							}
						}
						
						bonus = sf + AppData.Random(range);
						// Rolls below half the final bonus are lifted by half the bonus.
						if(bonus < list1_[i] / 2)
						{
							bonus += list1_[i] / 2;
						}
						apdat_.DrawNumImage(g, 24, bonus, cx, cy, 0, Graphics.HCENTER);
					}
				}
				
				// After page 4 passes frame 20, a sprite blinks in 12-frame halves near the
				// window's outer bottom-right (WNDRET_RIGHT/BOTTOM, not the box).
				if(page_ == 4 && frame_ > 20)
				{
					int f = frame_ - 20;
					if((f/12) % 2 == 0)
					{
						apdat_.resCom_.DrawSeb(g, win[WNDRET_RIGHT] - 12, win[WNDRET_BOTTOM] - 8, 5, 2);
					}
				}
				
				GameView.AddTouch(4);
			}
			else if (type_ == TYPE_SPONSOR_PAY)
			{	//スポンサーの給料
				// arg1_ 0 titles the payout as the first half-year, any other value as the second.
				string text = LT("ｽﾎﾟﾝｻｰ料 ");
				if(arg1_ == 0)
				{
					text += " " + LT("上半期");
				}
				else
				{
					text += " " + LT("下半期");
				}
				int[] win = DrawWindow(g, 232, 162, text, 8, 8, 21, 80, WNDFLAG_BOX);
				
				int x = win[WNDRET_BOX_LEFT] + 5;
				int y = win[WNDRET_BOX_TOP];
				
				// sx is the left of the right-hand column, 50 px in from the margin, and tx, 50 px
				// further left, starts the base-fee column; names fill the space left of tx.
				int sx = win[WNDRET_BOX_RIGHT] - 5 - 50 + 3;
				int tx = sx - 50;
				
				y = win[WNDRET_BOX_TOP] + 6;
				
				g.SetColor(Graphics.GetColorOfRGB(0, 100, 200));
				g.DrawString("ｽﾎﾟﾝｻｰ", win[WNDRET_BOX_LEFT] + (tx - win[WNDRET_BOX_LEFT])/2, y, Graphics.HCENTER);
				
				if (page_ == 0)
				{
					Font f = g.GetFont();
					int oldsize = f.GetSize();
					
					int sxsft = 0;
					// This test reads Language.GetLanguageCode() against "en-US" directly, then
					// uses size 10 and a -3 shift.
					if (Language.GetLanguageCode() == "en-US")
					{
						Lib.SetFontSize(g, f, 10);
						sxsft = -3;
					}
					g.DrawString("基本料", tx + (sx - tx)/2 + sxsft, y, Graphics.HCENTER);
					Lib.SetFontSize(g, f, oldsize);
					g.DrawString("ﾎﾞｰﾅｽ", sx + (win[WNDRET_BOX_RIGHT] - sx)/2, y, Graphics.HCENTER);
				}
				else
				{
					g.DrawString("評価", sx, y, Graphics.HCENTER);
				}
				
				y += 14;
				
				g.SetColor(Graphics.GetColorOfRGB(153, 153, 153));
				g.DrawLine(win[WNDRET_BOX_LEFT] + 2, y, win[WNDRET_BOX_RIGHT] - 3, y, 1.0f);
				
				y += 5;
				
				// sponsors_ holds boxed JInteger indices into sponsorData_. qlist1_ has one row
				// per sponsor plus a total row at index Size().
				for (int i = 0; i < apdat_.sponsors_.Size(); ++i)
				{
					int sni = ((JInteger)apdat_.sponsors_.ElementAt(i)).IntValue();
					SponsorData sp = apdat_.sponsorData_[sni];
					
					// On the payout page a negative qlist1_[i][0] hides that sponsor's icon and
					// name.
					if(page_ == 1 || qlist1_[i][0] >= 0)
					{
						apdat_.resCom_.DrawSeb(g, x, y - 2, 8, sp.icon_);
						
						g.SetColor(Graphics.GetColorOfRGB(20, 20, 20));
						g.DrawString(sp.name_, x + 20, y);
					}
					
					if(page_ == 0)
					{
						Font f = g.GetFont();
						int oldsize = f.GetSize();
						int pxsft = 0;
						int pysft = 0;
						if(En())
						{
							Lib.SetFontSize(g, f, 10);
							pxsft = -1;
							pysft = 1;
						}
						
						// Negative amounts are not drawn. Each draw increments the qlist2_
						// counter, and Easing(-1, 0, 1, counter) moves the amount from a 1 px left
						// offset to its place.
						if(qlist1_[i][1] >= 0)
						{
							int px = win[WNDRET_BOX_RIGHT] - 5 - 50;
							// Amounts of 10000 and up shift 2 px right.
							if (qlist1_[i][1] >= 10000)
							{
								px += 2;
							}
							g.SetColor(Graphics.GetColorOfRGB(20, 20, 20));
							g.DrawString(YEN("万", qlist1_[i][1]), px + Graph.Easing(-1, 0, 1, qlist2_[i][1]++) + pxsft, y + pysft, Graphics.RIGHT);
						}
						if(qlist1_[i][2] >= 0)
						{
							int bx = win[WNDRET_BOX_RIGHT] - 5;
							if (qlist1_[i][2] >= 10000)
							{
								bx += 2;
							}
							g.SetColor(Graphics.GetColorOfRGB(20, 20, 20));
							g.DrawString(YEN("万", qlist1_[i][2]), bx + Graph.Easing(-1, 0, 1, qlist2_[i][2]++), y + pysft, Graphics.RIGHT);
						}
						Lib.SetFontSize(g, f, oldsize);
					}
					else
					{
						// Rating page: a bar filled to satisfaction_ out of GetMaxSatisfaction in
						// thousandths, so 30 of 120 gives 250 of 1000.
						apdat_.resCom_.DrawSeb(g, tx + 4, y + 1, 21, 2);
						apdat_.DrawSeb(g, tx + 4, y + 1, apdat_.resCom_.seb[21], apdat_.resCom_.img, 3, sp.satisfaction_ * 1000 / sp.GetMaxSatisfaction(), 1000);
						
						// A positive gain shows as +N. Otherwise, once qlist2_[i][0] passes 8, the
						// value rises into a 12 px clip by ClampMax(counter - 8, 12) px, and a
						// sprite replaces it at max satisfaction.
						if(qlist1_[i][0] > 0)
						{
							g.SetColor(Graphics.GetColorOfRGB(0, 0, 255));
							g.DrawString("+" + qlist1_[i][0], win[WNDRET_BOX_RIGHT] - 5 - 24, y);
						}
						else
						{
							g.SetClip(0, y, 240, 12);
							if (qlist2_[i][0] > 8)
							{
								int sc = AppData.ClampMax(qlist2_[i][0] - 8, 12);
								
								if(sp.satisfaction_ < sp.GetMaxSatisfaction())
								{
									g.SetColor(Graphics.GetColorOfRGB(20, 20, 20));
									g.DrawString(JString.ValueOf(sp.satisfaction_), win[WNDRET_BOX_RIGHT] - 5, y + 12 - sc, Graphics.RIGHT);
								}
								else
								{
									apdat_.resCom_.DrawSeb(g, win[WNDRET_BOX_RIGHT] - 20, y + 12 - sc + 2, 16);
								}
							}
							g.ClearClip();
						}
					}
					
					y += 18;
				}
				
				y = win[WNDRET_BOX_BOTTOM] - 3 - 18;
				
				g.SetColor(Graphics.GetColorOfRGB(153, 153, 153));
				
				int expd = 0;
				int goffs = 0;
				if(En())
				{
					expd = -4;
					goffs = -2;
				}
				
				// A divider is drawn at tx, and on the payout page another at sx; English pulls
				// them left by 6 and 2 px.
				g.DrawLine(tx + expd + goffs, win[WNDRET_BOX_TOP] + 2, tx + expd + goffs, win[WNDRET_BOX_BOTTOM] - 3, 1.0f);
				if (page_ == 0)
				{
					g.DrawLine(sx + expd/2, win[WNDRET_BOX_TOP] + 2, sx + expd/2, y, 1.0f);
				}
				g.DrawLine(win[WNDRET_BOX_LEFT] + 2, y, win[WNDRET_BOX_RIGHT] - 3, y, 1.0f);
				
				y = win[WNDRET_BOX_BOTTOM] - 17;
				
				g.SetColor(Graphics.GetColorOfRGB(0, 100, 200));
				g.DrawString("合計", win[WNDRET_BOX_LEFT] + (tx - win[WNDRET_BOX_LEFT])/2, y, Graphics.HCENTER);
				
				// The total is read from row sponsors_.Size() of qlist1_, and its slide-in counter
				// is qlist2_ at that row, index 2.
				if (page_ == 1 || qlist1_[apdat_.sponsors_.Size()][0] >= 0)
				{
					g.SetColor(Graphics.GetColorOfRGB(20, 20, 20));
					g.DrawString(YEN("万", qlist1_[apdat_.sponsors_.Size()][0]), tx + (win[WNDRET_BOX_RIGHT] - tx)/2, y + Graph.Easing(-2, 0, 1, qlist2_[apdat_.sponsors_.Size()][2]++), Graphics.HCENTER);
				}
				
				
				if (page_ == 0)
				{
					// The receive/OK command appears only once select_ reaches qlist1_.Length.
					if (select_ >= qlist1_.Length)
					{
						y = GetBoxFooterY(win[WNDRET_BOX_BOTTOM]);
						DrawCommand(g, "受け取る", 120, y, Graphics.HCENTER, true, 10, true, AppData.GetTouchCommandClick());
					}
				}
				else
				{
					if (select_ >= qlist1_.Length)
					{
						y = GetBoxFooterY(win[WNDRET_BOX_BOTTOM]);
						DrawCommand(g, "了解", 120, y, Graphics.HCENTER, true, 10, true, AppData.GetTouchCommandClick());
					}
				}
			}
			else if (type_ == TYPE_PARTS_EQUIP)
			{	//パーツの開発
				// Parts development for garage_[arg1_]. qlist1_ rows are [part id or -1, chosen
				// flag], followed by a worker row at select index qlist1_.Length and a start
				// command at qlist1_.Length + 1.
				Car car = apdat_.garage_[arg1_];
				
				int[] win = DrawWindow(g, 218, 186, LT("<0> パーツ", car.name_), 8, 8, 21, 80, WNDFLAG_BOX);
				
				int bx = win[WNDRET_BOX_LEFT] + 10;
				int y = win[WNDRET_BOX_TOP];
				
				y = GetBoxHeaderY(win[WNDRET_BOX_TOP]);
				y = win[WNDRET_BOX_TOP] + 8;
				
				int w2 = win[WNDRET_BOX_RIGHT] - 5 - 21 - 60;
				int w3 = win[WNDRET_BOX_RIGHT] - 5 - 21;
				
				g.SetColor(Graphics.GetColorOfRGB(0, 100, 200));
				g.DrawString("パーツ", win[WNDRET_BOX_LEFT] + 10, y);
				g.DrawString("性能比", w2, y, Graphics.HCENTER);
				g.DrawString("難易度", w3, y, Graphics.HCENTER);
				
				y += 13;
				g.SetColor(Graphics.GetColorOfRGB(153, 153, 153));
				g.DrawLine(win[WNDRET_BOX_LEFT] + 2 + 5, y, win[WNDRET_BOX_RIGHT] - 3 - 5, y, 1.0f);
				
				y += 6;
				
				// Always steps four 18 px rows; slots past car.parts_.Length are skipped but still
				// advance y, so the rows below stay in place.
				for (int i = 0; i < 4; ++i, y += 18)
				{
					if (i >= car.parts_.Length)
					{
						continue;
					}
					int bbx = bx + 24 - 4;
					
					if (i == select_)
					{
						g.SetColor(AppData.COLOR_SELECT_BG);
						g.FillRect(bbx, y - 1, win[WNDRET_BOX_RIGHT] - 10 - bbx + 1, 14);
					}
					GameView.AddTouch(g, 3, bbx, y - 1 - 2, win[WNDRET_BOX_RIGHT] - 10 - bbx + 1, 18, TOUCH_MASK_USER | i);
					
					// An empty slot (-1) shows a placeholder icon, plus list4_[1]'s sprite on slot
					// list4_[0] when list4_ is set.
					if (qlist1_[i][0] == -1)
					{
						apdat_.resCom_.DrawSeb(g, bx, y - 2, 8, 18);
						
						if(list4_ != null)
						{
							if (list4_[0] == i)
							{
								apdat_.resCom_.DrawSeb(g, bx + 8, y - 2 + 8, 19, list4_[1]);
							}
						}
						
						g.SetColor(Graphics.GetColorOfRGB(20, 20, 20));
						g.DrawString("------------", bx + 24, y);
					}
					else
					{
						PartsData d = apdat_.partsData_[qlist1_[i][0]];
						apdat_.resCom_.DrawSeb(g, bx, y - 2, 8, d.GetTypeIcon());
						
						// A flag of 1 marks a part chosen for development: drawn dark, with its
						// difficulty from group value1_, or ？ while no group is set. Other parts
						// are grey and show 開発中 when car.parts_[i][4] is 0, otherwise their ratio
						// against 100, so 112 shows +12% and 95 shows -5%.
						if (qlist1_[i][1] == 1)
						{
							g.SetColor(Graphics.GetColorOfRGB(20, 20, 20));
						}
						else
						{
							g.SetColor(Graphics.GetColorOfRGB(128, 128, 128));
						}
						
						g.DrawString(d.GetName(), bx + 24, y);
						
						if (qlist1_[i][1] == 1)
						{
							if(value1_ == -1)
							{
								g.DrawString("？", w3, y, Graphics.HCENTER);
							}
							else
							{
								g.DrawString(Group.DEVELOP_DIFFICULTY[apdat_.groups_[value1_].GetDevelopRank(d.rank_, false)], w3, y, Graphics.HCENTER);
							}
						}
						else
						{
							if (car.parts_[i][4] == 0)
							{
								g.DrawString("開発中", w2 + (w3 - w2)/2, y, Graphics.HCENTER);
							}
							else
							{
								int diff = car.parts_[i][3] - 100;
								g.DrawString((diff < 0 ? string.Empty : "+") + diff + "%", w2 + 6, y, Graphics.HCENTER);
							}
						}
					}
					
					if (i == select_)
					{
						apdat_.resCom_.DrawSeb(g, win[WNDRET_BOX_LEFT], y + 6, 1);
					}
				}
				
				y += 2;
				
				g.SetColor(Graphics.GetColorOfRGB(153, 153, 153));
				g.DrawLine(win[WNDRET_BOX_LEFT] + 2 + 5, y, win[WNDRET_BOX_RIGHT] - 3 - 5, y, 1.0f);
				
				y += 6;
				
				g.SetColor(Graphics.GetColorOfRGB(0, 100, 200));
				g.DrawString("作業者", win[WNDRET_BOX_LEFT] + 10, y);
				g.SetColor(Graphics.GetColorOfRGB(20, 20, 20));
				
				if(value1_ == -1)
				{
					// The worker row's touch id is dialog select qlist1_.Length, one past the last
					// slot.
					DrawCommand(g, "-----------", win[WNDRET_BOX_RIGHT] - 10, y, Graphics.RIGHT, 
						select_ == qlist1_.Length, 1, select_ == qlist1_.Length, AppData.GetTouchCommandDLGSelect(qlist1_.Length));
				}
				else
				{
					string gname = apdat_.groups_[value1_].GetName(true);
					
					if(En())
					{
						gname += " ";
					}
					
					// A GetMainTalkChara of -1 means no character name is appended after the group
					// name.
					if(apdat_.groups_[value1_].GetMainTalkChara() != -1)
					{
						gname += " - " + apdat_.characters_[apdat_.groups_[value1_].GetMainTalkChara()].name_;
					}
					
					DrawCommand(g, gname, win[WNDRET_BOX_RIGHT] - 10, y, Graphics.RIGHT,
						select_ == qlist1_.Length, 1, select_ == qlist1_.Length, AppData.GetTouchCommandDLGSelect(qlist1_.Length));
				}
				
				
				y += 16;
				g.SetColor(Graphics.GetColorOfRGB(0, 100, 200));
				g.DrawString("開発費", win[WNDRET_BOX_LEFT] + 10, y);
				int tc = 0;
				int cost = 0;
				// tc counts chosen non-empty slots and cost sums their partsData_ cost_; two
				// chosen parts costing 300 and 450 give tc 2 and cost 750.
				for(int i = 0;i < qlist1_.Length;++i)
				{
					if(qlist1_[i][1] == 1 && qlist1_[i][0] != -1)
					{
						tc++;
						cost += apdat_.partsData_[qlist1_[i][0]].cost_;
					}
				}
				g.SetColor(Graphics.GetColorOfRGB(20, 20, 20));
				if(cost > 0 && apdat_.save_.lngs[0] < cost)
				{
					g.SetColor(Graphics.GetColorOfRGB(255, 0, 0));
				}
				g.DrawString(YEN("万", cost), 135, y, Graphics.RIGHT);
				g.SetColor(Graphics.GetColorOfRGB(0, 100, 200));
				g.DrawString("技術力", win[WNDRET_BOX_RIGHT] - 10 - 24 - 5, y, Graphics.RIGHT);
				g.SetColor(Graphics.GetColorOfRGB(20, 20, 20));
				if(value1_ != -1)
				{
					g.DrawString(JString.ValueOf(apdat_.groups_[value1_].GetStatus(8)), win[WNDRET_BOX_RIGHT] - 10, y, Graphics.RIGHT);
				}
				
				
				
				y = GetBoxFooterY(win[WNDRET_BOX_BOTTOM]);
				
				// Greyed when the cost exceeds save_.lngs[0], nothing is chosen, or no group is
				// set; && binds tighter than ||, so the cost test is one clause of three.
				if(cost > 0 && apdat_.save_.lngs[0] < cost || tc == 0 || value1_ == -1)
				{
					g.SetColor(Graphics.GetColorOfRGB(128, 128, 128));
				}
				
				DrawCommand(g, "開発スタート", 120, y, Graphics.HCENTER, select_ == qlist1_.Length + 1, 1, select_ == qlist1_.Length + 1, AppData.GetTouchCommandDLGSelect(qlist1_.Length + 1));
			}
			else
			{
				// Every other type is drawn by DrawResults.
				DrawResults(g);
			}
		}
	}
}
