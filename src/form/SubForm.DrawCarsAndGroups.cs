/*
 * Draws the body of a sub-form window. The layout depends on type_: car and drive-system
 * selection, parts equip or carry-over lists, tuning lists for parts or cars, group views, or
 * garage, race-machine and repair car pages. Any other type is passed to DrawMembersAndReports.
 * Each branch calls DrawWindow first and places everything relative to the box array it returns.
 * The layout reads form state set elsewhere, such as page_, list1_, list2_, list3_, qlist1_,
 * select_, scrollValue_, arg1_ and mode_. It also reads game data through apdat_. It changes the
 * Graphics colour freely but restores the font size after each temporary shrink.
 */
using System;
using System.IO;
using java.lang;
using java.util;
using kairo.unity.ui;
using kairo.unity.surface;
using kairo.unity.util;

using main;
using data;
using game;
using surface;

namespace form {

	public partial class SubForm : MyFormBase {
		/// <summary>
		/// Picks one layout per call by testing type_ in a fixed order. The group branch admits
		/// TYPE_GROUPINFO only when scrollValue_ is 0, so its second scroll page reaches the final
		/// else and DrawMembersAndReports.
		/// </summary>
		private void DrawCarsAndGroups(Graphics g)
		{
			if (type_ == TYPE_CREATE_CAR || this.type_ == TYPE_TAKECARS)
			{
				CarData carData = null;
				DriveData driveData = null;
				// In TYPE_CREATE_CAR, list3_ holds one cursor per step: list3_[0] indexes list1_
				// (car ids) and list3_[1] indexes list2_ (drive ids). TYPE_TAKECARS uses page_
				// into list1_ instead, and driveData is only set for TYPE_CREATE_CAR.
				if (this.type_ == TYPE_CREATE_CAR)
				{
					carData = apdat_.carData_[list1_[list3_[0]]];
					driveData = apdat_.driveData_[list2_[list3_[1]]];
				}
				else if (this.type_ == TYPE_TAKECARS)
				{
					carData = apdat_.carData_[list1_[page_]];
				}
				// Integer division pairs mode_ values: mode_ 0 or 1 gives step 0 (car model), and
				// mode_ 2 or 3 gives step 1 (drive system).
				int step = mode_ / 2;
				int[] items = null;
				string title = string.Empty;
				string name = string.Empty;
				string explain = string.Empty;
				// A drive id of -1 is what GetStatus receives for the baseline figures below.
				// While step is 0 this stays -1, so the base and new values are equal and no
				// colour change or arrow appears.
				int driveId = -1;
				if (step == 0)
				{
					title = "車種の選択";
					name = carData.GetName();
					explain = carData.explain_;
					items = list1_;
					if (this.type_ == TYPE_TAKECARS)
					{
						title = "引き継ぐ車種の選択";
					}
				}
				else if (step == 1)
				{
					title = "駆動方式の選択";
					name = driveData.name_;
					explain = driveData.explain_;
					items = list2_;
					driveId = driveData.id_;
				}
				int flags = WNDFLAG_BOX;
				// items stays null for any step other than 0 or 1, and then no counter or arrows
				// are added.
				if (items != null)
				{
					if (this.type_ == TYPE_TAKECARS)
					{
						// The counter is 1-based. For example, page_ 2 with 5 cars appends " 3/5";
						// in CREATE_CAR the current step's list3_ entry is used instead.
						title = title + " " + (page_ + 1) + "/" + items.Length;
					}
					else
					{
						title = title + " " + (list3_[step] + 1) + "/" + items.Length;
					}
					// Left and right arrows appear only when there is more than one choice to
					// cycle through.
					if (items.Length > 1)
					{
						flags |= WNDFLAG_LEFT_ARW | WNDFLAG_RIGHT_ARW;
					}
				}
				// DrawWindow returns an int array read through the WNDRET_BOX_* indices. Every
				// coordinate below is derived from it, so the layout follows if the window size
				// changes.
				int[] box = DrawWindow(g, 218, 186, title, 8, 24, 21, 80, flags);
				int left = box[WNDRET_BOX_LEFT] + 10;
				int y = GetBoxHeaderY(box[WNDRET_BOX_TOP]);
				int columnWidth = 50;
				g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
				if (step == 0)
				{
					g.DrawString("車種", left - 5, y);
				}
				else
				{
					g.DrawString("駆動", left - 5, y);
				}
				g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
				g.DrawString(name, 100f, y, 2);
				int offsetX = 0;
				// English text is wider, so the level icons move 8 px left. The rank label and
				// icon at the far right do not move.
				if (MyFormBase.En())
				{
					offsetX = -8;
				}
				// Level and rank always come from carData, so they stay visible on the drive step
				// too.
				apdat_.resCom_.DrawSeb(g, box[WNDRET_BOX_RIGHT] - 70 + offsetX, y, 50);
				apdat_.resCom_.DrawSeb(g, box[WNDRET_BOX_RIGHT] - 50 + offsetX, y, 35, carData.level_);
				g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
				g.DrawString("ﾗﾝｸ", box[WNDRET_BOX_RIGHT] - 17, y, 4);
				apdat_.resCom_.DrawSeb(g, box[WNDRET_BOX_RIGHT] - 13, y, 34, carData.rank_);
				// Having drawn the header row, y restarts just inside the box top for the picture
				// and description area.
				y = box[WNDRET_BOX_TOP] + 4;
				if (step == 0)
				{
					// A new car is previewed in team 0's colour. In the take-over case, arg1_
					// supplies the colour.
					if (this.type_ == TYPE_CREATE_CAR)
					{
						apdat_.DrawCar(g, left + (columnWidth - 10) / 2, y + 32, carData, 3, apdat_.teamData_[0].color_, -1, loopCounter_);
					}
					else
					{
						apdat_.DrawCar(g, left + (columnWidth - 10) / 2, y + 32, carData, 3, arg1_, -1, loopCounter_);
					}
				}
				else if (step == 1)
				{
					// The drive step shows a resRoom_ icon chosen by the drive id in place of the
					// car picture.
					apdat_.resRoom_.DrawSeb(g, left + 8, y + 2, 18, driveData.id_);
				}
				// With columnWidth 50 this is left + 55, just right of the vertical divider drawn
				// at left + 50.
				int x = left + columnWidth + 10 - 5;
				int lineY = y;
				g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
				// TextLayout wraps the description into the space from x to 5 px inside the right
				// edge, 44 px tall.
				TextLayout.Draw(g, explain, x, lineY, box[WNDRET_BOX_RIGHT] - 5 - x, 44f, Graphics.GetColorOfRGB(60, 100, 200), 4, 0);
				// Below the 44 px description a horizontal rule is drawn. A vertical rule then
				// splits the picture and label column from the values.
				y += 45;
				g.SetColor(Graphics.GetColorOfRGB(153, 153, 153));
				g.DrawLine(box[WNDRET_BOX_LEFT] + 2, y, box[WNDRET_BOX_RIGHT] - 3, y, 1f);
				g.DrawLine(left + columnWidth, box[WNDRET_BOX_TOP] + 2, left + columnWidth, box[WNDRET_BOX_BOTTOM] - 3, 1f);
				y += 5;
				x = left + columnWidth;
				// The four main statuses are drawn as rows 17 px apart in this order, so id 3
				// comes first.
				int[] mainStatus = new int[4]
				{
					3,
					0,
					1,
					2
				};
				for (int i = 0; i < mainStatus.Length; i++)
				{
					lineY = y + i * 17;
					int statusId = mainStatus[i];
					int labelOffset = 0;
					// The current font size is saved each iteration and restored right after the
					// label, so the English 10 pt shrink affects only the label text.
					int size = g.GetFont(null).GetSize();
					if (MyFormBase.En())
					{
						labelOffset = -6;
						Lib.SetFontSize(g, g.GetFont(null), 10);
					}
					g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
					g.DrawString(CarData.STATUSNAME2[statusId], box[WNDRET_BOX_LEFT] + 10 + labelOffset, lineY);
					Lib.SetFontSize(g, g.GetFont(null), size);
					int baseStatus = carData.GetStatus(-1, statusId);
					int newStatus = carData.GetStatus(driveId, statusId);
					g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
					// Blue means the chosen drive raises the status and red means it lowers it.
					// For example, a base of 100 and new value of 110 draws 110 in blue with arrow
					// icon 24; a new value of 95 draws red with icon 25.
					if (baseStatus < newStatus)
					{
						g.SetColor(Graphics.GetColorOfRGB(0, 0, 200));
					}
					else if (baseStatus > newStatus)
					{
						g.SetColor(Graphics.GetColorOfRGB(200, 0, 0));
					}
					g.DrawString(JString.ValueOf(newStatus), x - 4, lineY, 4);
					if (baseStatus < newStatus)
					{
						apdat_.resCom_.DrawSeb(g, x - 3, lineY, 24, 11);
					}
					else if (baseStatus > newStatus)
					{
						apdat_.resCom_.DrawSeb(g, x - 3, lineY, 25, 11);
					}
				}
				// Six sub-statuses fill a 2×3 grid. j / 3 picks the column and j % 3 the row. For
				// example, j = 4 is column 1, row 1, at y + 17.
				int[] subStatus = new int[6]
				{
					4,
					5,
					6,
					11,
					12,
					13
				};
				for (int j = 0; j < subStatus.Length; j++)
				{
					// GetEvenlyDivisionArea returns a start and end for one of two equal columns
					// between x + 10 and the right edge, with a gap of 10. The label starts at
					// area[0] and the value is right-aligned to area[1]. Column 0's right edge and
					// column 1's left edge are each pulled 6 px toward the left.
					int[] area = apdat_.GetEvenlyDivisionArea(x + 10, box[WNDRET_BOX_RIGHT] - 10, 10, j / 3, 2);
					if (j / 3 == 0)
					{
						area[1] -= 6;
					}
					else
					{
						area[0] -= 6;
					}
					lineY = y + j % 3 * 17;
					int statusId = subStatus[j];
					g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
					g.DrawString(CarData.STATUSNAME2[statusId], area[0], lineY);
					int baseStatus = carData.GetStatus(-1, statusId);
					int newStatus = carData.GetStatus(driveId, statusId);
					// On the drive step only an arrow shows the change. On the car step, id 4 is
					// printed as a number and the other ids as a rank letter from GetCompatiRank.
					if (step == 1)
					{
						if (baseStatus < newStatus)
						{
							apdat_.resCom_.DrawSeb(g, area[1] - 10, lineY, 24, 11);
						}
						else if (baseStatus > newStatus)
						{
							apdat_.resCom_.DrawSeb(g, area[1] - 10, lineY, 25, 11);
						}
					}
					else if (statusId == 4)
					{
						g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
						if (baseStatus < newStatus)
						{
							g.SetColor(Graphics.GetColorOfRGB(0, 0, 255));
						}
						else if (baseStatus > newStatus)
						{
							g.SetColor(Graphics.GetColorOfRGB(255, 0, 0));
						}
						g.DrawString(JString.ValueOf(newStatus), area[1], lineY, 4);
					}
					else
					{
						g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
						if (baseStatus < newStatus)
						{
							g.SetColor(Graphics.GetColorOfRGB(0, 0, 255));
						}
						else if (baseStatus > newStatus)
						{
							g.SetColor(Graphics.GetColorOfRGB(255, 0, 0));
						}
						g.DrawString(AppData.RANKS[apdat_.GetCompatiRank(newStatus)], area[1], lineY, 4);
					}
				}
				// Three rows of 17 px take 51 px; the rule then sits 2 px higher.
				y += 51;
				y -= 2;
				g.SetColor(Graphics.GetColorOfRGB(153, 153, 153));
				g.DrawLine(x, y, box[WNDRET_BOX_RIGHT] - 3, y, 1f);
				y += 4;
				g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
				g.DrawString("開発費", x + 10, y);
				// Status id 14 with the current drive is shown as the development cost (開発費). When
				// creating a car, it turns red if apdat_.save_.lngs[0] is below it.
				int cost = carData.GetStatus(driveId, 14);
				g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
				if (this.type_ == TYPE_CREATE_CAR && apdat_.save_.lngs[0] < cost)
				{
					g.SetColor(Graphics.GetColorOfRGB(255, 0, 0));
				}
				g.DrawString(YEN("万", cost), box[WNDRET_BOX_RIGHT] - 10, y, 4);
				y = GetBoxFooterY(box[WNDRET_BOX_BOTTOM]);
				g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
				// The footer button reads "set" for the take-over flow and "next" when creating a
				// car. Both use the same click touch command.
				if (this.type_ == TYPE_TAKECARS)
				{
					DrawCommand(g, "設定する", 120, y, 2, true, 10, true, AppData.GetTouchCommandClick());
				}
				else
				{
					DrawCommand(g, "次へ進む", 120, y, 2, true, 10, true, AppData.GetTouchCommandClick());
				}
			}
			else if (type_ == TYPE_PARTS_CHANGE || this.type_ == TYPE_TAKEPARTS)
			{
				string title = string.Empty;
				if (this.type_ == TYPE_PARTS_CHANGE)
				{
					title = "パーツの設定";
				}
				else
				{
					title = "引き継ぐパーツの設定";
				}
				// This DrawWindow overload takes page_ and the page count, so the title itself
				// carries no counter.
				int[] box = DrawWindow(g, 218, 186, title, 8, 24, 21, 80, WNDFLAG_BOX, page_, qlist1_.Length);
				int left = box[WNDRET_BOX_LEFT] + 10;
				int y = GetBoxHeaderY(box[WNDRET_BOX_TOP]);
				// qlist1_ holds one array of parts ids per page, and list1_[page_] is that page's
				// parts type or -1. list3_[page_] is copied into select_ on every draw so each
				// page keeps its own cursor.
				int[] partsList = qlist1_[page_];
				PartsData equipped = null;
				// arg1_ is the index of the currently equipped parts, or -1 when there is none to
				// compare against.
				if (arg1_ != -1)
				{
					equipped = apdat_.partsData_[arg1_];
				}
				select_ = list3_[page_];
				// The list scrolls with 5 visible rows. The same constant, OR'd with a row index,
				// is used for the row touch areas registered further down.
				DrawScroll(g, box, partsList.Length, 5, 0, 1114112 | select_);
				y = GetBoxHeaderY(box[WNDRET_BOX_TOP]);
				g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
				if (list1_[page_] != -1)
				{
					PartsTypeData partsType = apdat_.partsTypeData_[list1_[page_]];
					apdat_.resCom_.DrawSeb(g, box[WNDRET_BOX_LEFT], y - 2, 8, partsType.icon_);
					g.DrawString(partsType.name_, box[WNDRET_BOX_LEFT] + 20, y);
				}
				apdat_.resCom_.DrawSeb(g, box[WNDRET_BOX_RIGHT] - 58 - 36, y, 50);
				g.DrawString("ﾗﾝｸ", box[WNDRET_BOX_RIGHT] - 55 + (MyFormBase.En() ? 8 : 0), y, 4);
				g.DrawString("費用", box[WNDRET_BOX_RIGHT] - 10, y, 4);
				// A page with no parts type (list1_[page_] == -1) shows no icon or name in the
				// header.
				y = box[WNDRET_BOX_TOP] + 7;
				// scrollValue_ is the first visible row; the loop stops early at the end of the
				// list.
				for (int row = scrollValue_; row < scrollValue_ + 5; row++)
				{
					if (row >= partsList.Length)
					{
						break;
					}
					PartsData parts = null;
					// A -1 entry is the "remove parts" row (パーツを外す), so parts stays null for it.
					if (partsList[row] != -1)
					{
						parts = apdat_.partsData_[partsList[row]];
					}
					int rowX = left + 20;
					// Fills are painted in order, so later ones cover earlier ones. Cyan marks the
					// equipped item. Green marks items of the same type passing CheckType(2) and
					// covers cyan when both apply. The orange selection is drawn last over both.
					if (this.type_ == TYPE_PARTS_CHANGE)
					{
						if (equipped != null && parts != null && parts.id_ == equipped.id_)
						{
							g.SetColor(Graphics.GetColorOfRGB(200, 255, 255));
							g.FillRect(rowX, y - 1, box[WNDRET_BOX_RIGHT] - 10 - rowX + 1, 14f);
						}
						if (equipped != null && parts != null && parts.type_ == equipped.type_ && parts.CheckType(2))
						{
							g.SetColor(Graphics.GetColorOfRGB(200, 255, 200));
							g.FillRect(rowX, y - 1, box[WNDRET_BOX_RIGHT] - 10 - rowX + 1, 14f);
						}
					}
					if (select_ == row)
					{
						g.SetColor(Graphics.GetColorOfRGB(255, 153, 0));
						g.FillRect(rowX, y - 1, box[WNDRET_BOX_RIGHT] - 10 - rowX + 1, 14f);
					}
					// Each visible row gets a touch area matching its highlight rectangle, and its
					// id carries the absolute row index.
					GameView.AddTouch(g, 11, rowX, y - 1, box[WNDRET_BOX_RIGHT] - 10 - rowX + 1, 14, 1114112 | row, TouchOption.Create(16));
					if (parts == null)
					{
						g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
						g.DrawString("パーツを外す", box[WNDRET_BOX_LEFT] + (box[WNDRET_BOX_RIGHT] - box[WNDRET_BOX_LEFT]) / 2, y, 2);
					}
					else
					{
						apdat_.resCom_.DrawSeb(g, left, y - 2, 8, apdat_.partsTypeData_[parts.type_].icon_);
						// Parts with levelMax_ 0 have no levels, so a dash replaces the level
						// icon.
						if (parts.levelMax_ == 0)
						{
							g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
							g.DrawString("－", box[WNDRET_BOX_RIGHT] - 90, y);
						}
						else
						{
							apdat_.resCom_.DrawSeb(g, box[WNDRET_BOX_RIGHT] - 90, y, 35, parts.level_);
						}
						apdat_.resCom_.DrawSeb(g, box[WNDRET_BOX_RIGHT] - 68, y, 34, parts.rank_);
						g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
						g.DrawString(parts.GetName(), left + 25, y);
						// English cost text is drawn at 10 pt, then the saved size is restored for
						// the next row.
						Font font = g.GetFont(null);
						int size = font.GetSize();
						if (MyFormBase.En())
						{
							Lib.SetFontSize(g, font, 10);
						}
						g.DrawString(YEN("万", parts.cost_), box[WNDRET_BOX_RIGHT] - 10, y, 4);
						Lib.SetFontSize(g, font, size);
					}
					if (select_ == row)
					{
						apdat_.resCom_.seb[1].Draw(g, left - 10, y + 6, apdat_.resCom_.img, -1);
					}
					y += 16;
				}
				// The detail panel for the selected item sits in the bottom 36 px of the box.
				y = box[WNDRET_BOX_BOTTOM] - 36;
				g.SetColor(Graphics.GetColorOfRGB(153, 153, 153));
				g.DrawLine(box[WNDRET_BOX_LEFT] + 2, y, box[WNDRET_BOX_RIGHT] - 3, y, 1f);
				y += 4;
				PartsData selected = null;
				// select_ indexes the whole page list, not the visible window, so details follow
				// the cursor even when it is scrolled off.
				if (qlist1_[page_][select_] != -1)
				{
					selected = apdat_.partsData_[qlist1_[page_][select_]];
				}
				if (selected != null)
				{
					// entries starts with a -1 marker, which becomes the parts type name cell.
					// Each performance index then follows whose value is non-zero and whose
					// PERPARAMS[param][1] is non-zero.
					int[] performance = selected.GetPerformance(true);
					Vector entries = new Vector();
					entries.AddElement(new JInteger(-1));
					for (int param = 0; param < performance.Length; param++)
					{
						if (performance[param] != 0 && PartsData.PERPARAMS[param][1] != 0 && performance[param] != 0)
						{
							entries.AddElement(new JInteger(param));
						}
					}
					// 1 to 3 entries fill one row. 4 entries make a 2×2 grid, and 5 or more use 3
					// columns. For example, 5 entries give row 0 = indices 0–2 and row 1 = indices
					// 3–4, 16 px apart.
					int columns = 0;
					if (entries.Size() == 1)
					{
						columns = 1;
					}
					else if (entries.Size() == 2)
					{
						columns = 2;
					}
					else if (entries.Size() == 3)
					{
						columns = 3;
					}
					else if (entries.Size() == 4)
					{
						columns = 2;
					}
					else
					{
						columns = 3;
					}
					for (int index = 0; index < entries.Size(); index++)
					{
						int[] area = apdat_.GetEvenlyDivisionArea(box[WNDRET_BOX_LEFT] + 10, box[WNDRET_BOX_RIGHT] - 10, 10, index % columns, columns);
						int entry = ((JInteger)entries.ElementAt(index)).IntValue();
						int lineY = y + index / columns * 16;
						// The marker cell centres the type name in its column and skips the number
						// drawing.
						if (entry == -1)
						{
							g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
							g.DrawString(selected.GetPartsType().name_, area[0] + (area[1] - area[0]) / 2, lineY, 2);
							continue;
						}
						string label = PartsData.PERNAMES[entry];
						int value = performance[entry];
						Font font = g.GetFont(null);
						int size = font.GetSize();
						int offsetY = 0;
						// Road-type labels are shrunk to 10 pt in English and dropped 1 px to stay
						// aligned.
						if (MyFormBase.En() && PartsData.IsRoadType(label))
						{
							Lib.SetFontSize(g, font, 10);
							offsetY = 1;
						}
						g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
						g.DrawString(label, area[0], lineY + offsetY);
						// The needed width is estimated as the label's pixel width plus 6 px per
						// digit, plus 6 when positive. For example, a 30 px label with value 12
						// needs 30 + 12 + 6 = 48. If that exceeds the column, area[1] is pushed
						// right so the number does not overlap the label.
						int width = g.GetFont(null).StringWidth(label) + StringEx.Length(JString.ValueOf(value)) * 6;
						if (value > 0)
						{
							width += 6;
						}
						if (width > area[1] - area[0])
						{
							area[1] = area[0] + width;
						}
						Lib.SetFontSize(g, font, size);
						g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
						// Zero and positive values stay dark grey; negative values are red.
						if (value != 0)
						{
							if (value > 0)
							{
								g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
							}
							else
							{
								g.SetColor(Graphics.GetColorOfRGB(255, 0, 0));
							}
						}
						g.DrawString(JString.ValueOf(value), area[1], lineY, 4);
					}
					// The description only fits at y + 16 when the entries take a single row,
					// which holds up to 3 entries.
					if (StringEx.Length(selected.explain_) > 0 && entries.Size() <= 3)
					{
						g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
						g.DrawString2(selected.explain_, 120f, y + 16, 2);
					}
				}
				// The footer hint is chosen in order. In take-over mode it is fixed. With no
				// selected parts it says the parts will be removed. Below max level it shows the
				// experience still needed (GetLevelExp() - exp_). At max level with levelMax_ > 0
				// it says so. Otherwise (levelMax_ 0) it says the parts will be equipped.
				y = GetBoxFooterY(box[WNDRET_BOX_BOTTOM]);
				g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
				if (this.type_ == TYPE_TAKEPARTS)
				{
					g.DrawString("タッチで引き継ぎ設定します", 120f, y, 2);
				}
				else if (selected == null)
				{
					g.DrawString("タッチでパーツを外します", 120f, y, 2);
				}
				else if (selected.level_ < selected.levelMax_)
				{
					g.DrawString2(LT("次のレベルまで <co=30,30,30><0></co> の経験値", selected.GetLevelExp() - selected.exp_), 120f, y, 2);
				}
				else if (selected.levelMax_ > 0)
				{
					g.DrawString("このパーツは最大レベルです", 120f, y, 2);
				}
				else
				{
					g.DrawString("タッチでパーツを装着します", 120f, y, 2);
				}
			}
			else if (type_ == TYPE_TUNE_PARTS_LIST || this.type_ == TYPE_TUNE_MACHINE_LIST)
			{
				int flags = WNDFLAG_BOX;
				string title = string.Empty;
				if (this.type_ == TYPE_TUNE_PARTS_LIST)
				{
					// Only the parts tuning list is paged, with a counter and arrows. The car list
					// is a single page over list1_.
					title = "パーツの改良 " + (page_ + 1) + "/" + qlist1_.Length;
					flags |= WNDFLAG_LEFT_ARW | WNDFLAG_RIGHT_ARW;
				}
				else if (this.type_ == TYPE_TUNE_MACHINE_LIST)
				{
					title = "車種の改良";
				}
				int[] box = DrawWindow(g, 218, 186, title, 8, 24, 21, 80, flags);
				int left = box[WNDRET_BOX_LEFT] + 10;
				int y = GetBoxHeaderY(box[WNDRET_BOX_TOP]);
				// items defaults to the car ids in list1_. The parts list swaps in the current
				// page of qlist1_ and restores that page's cursor into select_.
				int[] items = list1_;
				if (this.type_ == TYPE_TUNE_PARTS_LIST)
				{
					items = qlist1_[page_];
					select_ = list3_[page_];
				}
				if (this.type_ == TYPE_TUNE_PARTS_LIST)
				{
					// Six rows are visible. Parts rows use the same constant as the parts screen
					// for their touch ids, while car rows use TOUCH_MASK_USER, so the two lists
					// report touches differently.
					DrawScroll(g, box, items.Length, 6, 0, 1114112 | select_);
				}
				else
				{
					DrawScroll(g, box, items.Length, 6, 0, TOUCH_MASK_USER);
				}
				y = GetBoxHeaderY(box[WNDRET_BOX_TOP]);
				g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
				// The car-list test comes first, so list1_ is indexed by page_ only for the parts
				// list.
				if (this.type_ == TYPE_TUNE_MACHINE_LIST)
				{
					g.DrawString("車種の一覧", box[WNDRET_BOX_LEFT] + 5, y);
				}
				else if (list1_[page_] == -1)
				{
					g.DrawString("パーツの一覧", box[WNDRET_BOX_LEFT] + 5, y);
				}
				else
				{
					PartsTypeData partsType = apdat_.partsTypeData_[list1_[page_]];
					apdat_.resCom_.DrawSeb(g, box[WNDRET_BOX_LEFT], y - 2, 8, partsType.icon_);
					g.DrawString(partsType.name_, box[WNDRET_BOX_LEFT] + 20, y);
				}
				g.DrawString("ﾗﾝｸ", box[WNDRET_BOX_RIGHT] - 58, y, 4);
				Font font = g.GetFont(null);
				int size = font.GetSize();
				if (MyFormBase.En())
				{
					Lib.SetFontSize(g, font, 10);
				}
				g.DrawString("改良率", box[WNDRET_BOX_RIGHT] - 10, y + (MyFormBase.En() ? 1 : 0), 4);
				Lib.SetFontSize(g, font, size);
				y = box[WNDRET_BOX_TOP] + 9;
				// With an empty list only this message is drawn; the loop below then exits at
				// once.
				if (items.Length == 0)
				{
					g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
					g.DrawString("パーツを持っていません", 120f, y, 2);
				}
				// Rows are 19 px apart and the highlight is 16 px tall, starting 2 px above the
				// text baseline.
				for (int row = scrollValue_; row < scrollValue_ + 6; row++)
				{
					if (row >= items.Length)
					{
						break;
					}
					if (select_ == row)
					{
						g.SetColor(Graphics.GetColorOfRGB(255, 153, 0));
						g.FillRect(left - 1, y - 2, box[WNDRET_BOX_RIGHT] - 10 - left + 1, 16f);
					}
					if (this.type_ == TYPE_TUNE_PARTS_LIST)
					{
						GameView.AddTouch(g, 11, left - 1, y - 2, box[WNDRET_BOX_RIGHT] - 10 - left + 1, 16, 1114112 | row, TouchOption.Create(16));
					}
					else
					{
						GameView.AddTouch(g, 11, left - 1, y - 2, box[WNDRET_BOX_RIGHT] - 10 - left + 1, 16, TOUCH_MASK_USER | row, TouchOption.Create(16));
					}
					if (this.type_ == TYPE_TUNE_PARTS_LIST)
					{
						PartsData parts = apdat_.partsData_[items[row]];
						apdat_.resCom_.DrawSeb(g, left, y - 2, 8, apdat_.partsTypeData_[parts.type_].icon_);
						g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
						// GetTunePartsGroup returns -1 when no group is tuning this parts.
						// Otherwise the name is greyed and "改良中" (being improved) replaces the
						// tune ratio.
						if (apdat_.GetTunePartsGroup(parts.id_) != -1)
						{
							g.SetColor(Graphics.GetColorOfRGB(128, 128, 128));
						}
						g.DrawString(parts.GetName(), left + 25, y);
						apdat_.resCom_.DrawSeb(g, box[WNDRET_BOX_RIGHT] - 70, y, 34, parts.rank_);
						if (apdat_.GetTunePartsGroup(parts.id_) == -1)
						{
							g.DrawString(parts.GetTuneRatio() + "%", box[WNDRET_BOX_RIGHT] - 10, y, 4);
						}
						else
						{
							g.DrawString("改良中", box[WNDRET_BOX_RIGHT] - 10, y, 4);
						}
					}
					else
					{
						CarData carData = apdat_.carData_[items[row]];
						apdat_.resCom_.DrawSeb(g, left, y - 2, 8, 31);
						g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
						// The car list uses the same rule through GetTuneCarGroup, with fixed icon
						// 31 in place of a type icon.
						if (apdat_.GetTuneCarGroup(carData.id_) != -1)
						{
							g.SetColor(Graphics.GetColorOfRGB(128, 128, 128));
						}
						g.DrawString(carData.GetName(), left + 25, y);
						apdat_.resCom_.DrawSeb(g, box[WNDRET_BOX_RIGHT] - 70, y, 34, carData.rank_);
						if (apdat_.GetTuneCarGroup(carData.id_) == -1)
						{
							g.DrawString(carData.GetTuneRatio() + "%", box[WNDRET_BOX_RIGHT] - 10, y, 4);
						}
						else
						{
							g.DrawString("改良中", box[WNDRET_BOX_RIGHT] - 10, y, 4);
						}
					}
					if (select_ == row)
					{
						apdat_.resCom_.seb[1].Draw(g, left - 10, y + 6, apdat_.resCom_.img, -1);
					}
					y += 19;
				}
				y = GetBoxFooterY(box[WNDRET_BOX_BOTTOM]);
				g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
				if (this.type_ == TYPE_TUNE_PARTS_LIST)
				{
					g.DrawString("改良すると性能が向上します", 120f, y, 2);
				}
				else if (this.type_ == TYPE_TUNE_MACHINE_LIST)
				{
					g.DrawString("どの車種を改良しましょう", 120f, y, 2);
				}
			}
			else if (type_ == TYPE_GROUPINFO && scrollValue_ == 0 || this.type_ == TYPE_RESEARCH_GROUP || this.type_ == TYPE_DEVCAR_GROUP || this.type_ == TYPE_TUNEUP_GROUP || this.type_ == TYPE_RACE_GROUP || this.type_ == TYPE_EMPROY_GROUP || this.type_ == TYPE_DEVPARTS_GROUP)
			{
				Group group = null;
				string title = null;
				int flags = WNDFLAG_BOX;
				// Which group is shown depends on the type. Group info uses value1_, race
				// selection maps page_ through list1_, and the other group types index groups_ by
				// page_ directly, paging through all groups.
				if (this.type_ == TYPE_GROUPINFO)
				{
					group = apdat_.groups_[value1_];
					title = group.GetName();
					if (group.driver_ != -1)
					{
						title = title + " - " + apdat_.characters_[group.driver_].name_;
					}
				}
				else if (this.type_ == TYPE_RACE_GROUP)
				{
					group = apdat_.groups_[list1_[page_]];
					title = LT("出場するグループ ") + (page_ + 1) + "/" + list1_.Length;
					if (list1_.Length > 1)
					{
						flags |= WNDFLAG_LEFT_ARW | WNDFLAG_RIGHT_ARW;
					}
				}
				else
				{
					group = apdat_.groups_[page_];
					if (this.type_ == TYPE_RESEARCH_GROUP)
					{
						title = "研究する";
					}
					else if (this.type_ == TYPE_DEVCAR_GROUP)
					{
						title = "開発する";
					}
					else if (this.type_ == TYPE_TUNEUP_GROUP)
					{
						title = "改良する";
					}
					else if (this.type_ == TYPE_EMPROY_GROUP)
					{
						title = "配属する";
					}
					else if (this.type_ == TYPE_DEVPARTS_GROUP)
					{
						title = "開発する";
					}
					// The title is the localised action plus "group" and a 1-based counter. For
					// example, page_ 0 of 3 groups ends in "1/3".
					title = LT(title) + LT("グループ ") + " " + JString.ValueOf(page_ + 1) + "/" + JString.ValueOf(apdat_.groups_.Length);
					if (apdat_.groups_.Length > 1)
					{
						flags |= WNDFLAG_LEFT_ARW | WNDFLAG_RIGHT_ARW;
					}
				}
				// The car-development window is 18 px shorter and leaves out the record rows
				// below.
				int height = 186;
				if (this.type_ == TYPE_DEVCAR_GROUP)
				{
					height -= 18;
				}
				int footer = 37;
				if (type_ == TYPE_GROUPINFO && scrollValue_ == 1)
				{
					footer = 8;
				}
				int[] box = DrawWindow(g, 218, height, title, 8, 8, footer, 80, flags);
				if (type_ == TYPE_GROUPINFO)
				{
					// Group info scrolls between 2 pages showing one at a time. Page 0 is drawn
					// here, while page 1 falls through to DrawMembersAndReports.
					DrawScroll(g, box, 2, 1, 0, TOUCH_MASK_USER);
				}
				int y = GetBoxHeaderY(box[WNDRET_BOX_TOP]);
				y = GetBoxHeaderY(box[WNDRET_BOX_TOP]);
				y = box[WNDRET_BOX_TOP] + 7;
				// Mechanics use pose 8 with a frame from GetBodyFrame. When the group is busy they
				// use pose 14, whose frame alternates 4 and 5 every BODY_PARAMS[14][1] ticks of
				// loopCounter_.
				int pose = 8;
				int frame = apdat_.GetBodyFrame(8, loopCounter_);
				if (group.CheckWorkOccupy())
				{
					pose = 14;
					frame = 4 + loopCounter_ / AppData.BODY_PARAMS[pose][1] % 2;
				}
				// There is one slot for the driver plus GetMechanicMax() mechanic slots, 27 px
				// apart and centred on x 120. For example, 4 slots start at 120 - 81/2 = 80, then
				// 107, 134 and 161. Slot 0 uses pedestal frame 1 and the others frame 0.
				int slots = apdat_.GetMechanicMax() + 1;
				for (int slot = 0; slot < slots; slot++)
				{
					int x = 120 - (slots - 1) * 27 / 2 + slot * 27;
					int baseY = y + 30;
					apdat_.resRoom_.DrawSeb(g, x + 4, baseY, 19, (slot == 0) ? 1 : 0);
					if (slot == 0)
					{
						int driver = group.driver_;
						if (driver != -1)
						{
							apdat_.DrawHuman(g, x, baseY, 1, apdat_.GetBodyFrame(1, loopCounter_), driver, 8, -1, apdat_.teamData_[0].color_);
						}
					}
					else if (slot - 1 < group.mechanic_.Size())
					{
						int humanID = ((JInteger)group.mechanic_.ElementAt(slot - 1)).IntValue();
						apdat_.DrawHuman(g, x, baseY, pose, frame, humanID, 8, -1, apdat_.teamData_[0].color_);
					}
				}
				y += 33;
				g.SetColor(Graphics.GetColorOfRGB(153, 153, 153));
				g.DrawLine(box[WNDRET_BOX_LEFT] + 2, y, box[WNDRET_BOX_RIGHT] - 3, y, 1f);
				y += 6;
				if (this.type_ != TYPE_DEVCAR_GROUP)
				{
					Font font = g.GetFont(null);
					int size = font.GetSize();
					if (MyFormBase.En())
					{
						Lib.SetFontSize(g, font, 10);
					}
					Character character = null;
					if (group.driver_ != -1)
					{
						character = apdat_.characters_[group.driver_];
					}
					g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
					g.DrawString("成績", box[WNDRET_BOX_LEFT] + 10, y);
					if (character != null)
					{
						g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
						// The arguments are passed as one tab-separated string, matching the <0>
						// and <1> placeholders in the template.
						g.DrawString(LT("<0>戦<1>勝", character.entryCount_ + ("\t" + character.entryWin_)), 115f, y, 4);
					}
					g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
					g.DrawString("ｽﾎﾟﾝｻｰ獲得", 125f, y);
					if (character != null)
					{
						g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
						g.DrawString(JString.ValueOf(character.sponsorPoint_), box[WNDRET_BOX_RIGHT] - 10, y, 4);
					}
					y += 18;
					g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
					// Prize totals of 1000000 or more move the label 6 px left.
					if (character != null && character.prizeTotal_ >= 1000000)
					{
						g.DrawString("賞金", box[WNDRET_BOX_LEFT] + 4, y);
					}
					else
					{
						g.DrawString("賞金", box[WNDRET_BOX_LEFT] + 10, y);
					}
					if (character != null)
					{
						g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
						g.DrawString(YEN("万", character.prizeTotal_), 115f, y, 4);
					}
					g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
					g.DrawString("更新料", 125f, y);
					if (character != null)
					{
						g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
						g.DrawString(YEN("万", character.GetReContractCost()), box[WNDRET_BOX_RIGHT] - 10, y, 4);
					}
					Lib.SetFontSize(g, font, size);
				}
				if (this.type_ == TYPE_GROUPINFO)
				{
					y = box[WNDRET_BOX_BOTTOM] - 20 - 20;
					// Repair progress (mecWork_ 4) is durability_ over status 3 of the car. Other
					// work uses mecTime_ over mecMaxTime_. Integer division truncates, so 3 of 8
					// gives 37. With mecWork_ 0 no percentage is computed.
					int progress = -1;
					if (group.mecWork_ == 4)
					{
						progress = group.car_.durability_ * 100 / group.car_.GetStatus(3);
					}
					else if (group.mecWork_ != 0)
					{
						progress = group.mecTime_ * 100 / group.mecMaxTime_;
					}
					g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
					Font font = g.GetFont(null);
					int size = font.GetSize();
					if (MyFormBase.En())
					{
						Lib.SetFontSize(g, font, 10);
					}
					// A group with no work shows the standby message only if it has members; an
					// empty idle group shows nothing here.
					if (group.mecWork_ == 0)
					{
						if (group.GetMemberNum() > 0)
						{
							g.DrawString("修理優先で待機しています", 120f, y, 2);
						}
					}
					else if (group.mecWork_ == 6)
					{
						g.DrawString2(LT("<0>の改良 <co=1e1e1e><1>%</co> 完了", apdat_.partsData_[group.mecParts_].name_ + "\t" + progress), 120f, y, 2);
					}
					else if (group.mecWork_ == 5)
					{
						g.DrawString2(LT("<0>の改良 <co=1e1e1e><1>%</co> 完了", apdat_.carData_[group.mecCar_].name_ + "\t" + progress), 120f, y, 2);
					}
					else if (group.mecWork_ == 1)
					{
						g.DrawString2(LT("<0>の開発 <co=1e1e1e><1>%</co> 完了", group.car_.GetData().name_ + "\t" + progress), 120f, y, 2);
					}
					else if (group.mecWork_ == 3)
					{
						g.DrawString2(LT("<0>の研究 <co=1e1e1e><1>%</co> 完了", apdat_.itemData_[group.mecResearch_].name_ + "\t" + progress), 120f, y, 2);
					}
					else if (group.mecWork_ == 4)
					{
						g.DrawString2(LT("<0>の修理 <co=1e1e1e><1>%</co> 達成", group.car_.name_ + "\t" + progress), 120f, y, 2);
					}
					Lib.SetFontSize(g, font, size);
					y = box[WNDRET_BOX_BOTTOM] - 36 - 2;
				}
				// This runs only for the types that assign work. It checks in order for no
				// members, then a free group (estimate), then a busy group (current task).
				if (this.type_ == TYPE_RESEARCH_GROUP || this.type_ == TYPE_DEVCAR_GROUP || this.type_ == TYPE_TUNEUP_GROUP || this.type_ == TYPE_DEVPARTS_GROUP)
				{
					Font font = g.GetFont(null);
					int size = font.GetSize();
					if (MyFormBase.En())
					{
						Lib.SetFontSize(g, font, 10);
					}
					y = box[WNDRET_BOX_BOTTOM] - 20 - 20;
					if (group.GetMemberNum() == 0)
					{
						g.SetColor(Graphics.GetColorOfRGB(255, 0, 0));
						g.DrawString("メンバーがいません", 120f, y, 2);
					}
					else if (!group.CheckWorkOccupy())
					{
						string doneLabel = null;
						int weeks = 0;
						if (this.type_ == TYPE_RESEARCH_GROUP)
						{
							doneLabel = "研究完了";
							// The estimate uses the form's own itemData_, partsData_ or carData_
							// fields. Tuning uses the parts estimate when partsData_ is set,
							// otherwise the car estimate with arg1_.
							weeks = group.GetEstimateWeek(itemData_);
						}
						else if (this.type_ == TYPE_DEVCAR_GROUP)
						{
							CarData carData = apdat_.carData_[arg1_];
							g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
							// Car development shows a two-line comment using a singular or plural
							// pronoun by member count. It leaves doneLabel null, so no week
							// estimate follows.
							g.DrawString(((group.GetMemberNum() == 1) ? "私" : "私達") + "の技術力で開発するなら、", 120f, y - 18, 2);
							g.DrawString(group.GetDevelopComment(carData.rank_, false), 120f, y, 2);
						}
						else if (this.type_ == TYPE_TUNEUP_GROUP)
						{
							doneLabel = "完成";
							if (partsData_ != null)
							{
								weeks = group.GetEstimateWeek(partsData_);
							}
							else
							{
								weeks = group.GetEstimateWeek(carData_, arg1_);
							}
						}
						if (doneLabel != null)
						{
							g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
							g.DrawString2(LT("<0>まで約 <co=3c64c8><1>週間</co>必要です", LT(doneLabel) + "\t" + weeks), 120f, y, 2);
						}
					}
					else
					{
						// mecWork_ values not listed here leave workLabel empty, so nothing
						// visible is drawn.
						string workLabel = string.Empty;
						if (group.mecWork_ == 1)
						{
							workLabel = "マシンを開発しています";
						}
						else if (group.mecWork_ == 3)
						{
							workLabel = "研究しています";
						}
						else if (group.mecWork_ == 6)
						{
							workLabel = "パーツを改良しています";
						}
						else if (group.mecWork_ == 5)
						{
							workLabel = "車種を改良しています";
						}
						else if (group.mecWork_ == 2)
						{
							workLabel = "パーツを組み込んでいます";
						}
						g.SetColor(Graphics.GetColorOfRGB(255, 0, 0));
						g.DrawString(workLabel, 120f, y, 2);
					}
					Lib.SetFontSize(g, font, size);
				}
				y = box[WNDRET_BOX_BOTTOM] - 20;
				if (this.type_ == TYPE_GROUPINFO)
				{
					g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
					if (group.driver_ == -1)
					{
						g.SetColor(Graphics.GetColorOfRGB(128, 128, 128));
					}
					string[] commands = new string[2]
					{
						"訓練する",
						"修理の指示"
					};
					for (int index = 0; index < commands.Length; index++)
					{
						// The two commands share the width equally; value3_ marks which one is
						// highlighted.
						int[] area = apdat_.GetEvenlyDivisionArea(box[WNDRET_BOX_LEFT] + 10, box[WNDRET_BOX_RIGHT] - 10, 10, index, commands.Length);
						bool enabled = true;
						// Both commands are disabled with no members. Training also needs a
						// driver. Repair needs GetRepairCars() to be non-zero and the group to be
						// free. Disabled commands are drawn grey but keep the same touch command.
						if (group.GetMemberNum() == 0 || (index == 0 && group.driver_ == -1) || (index == 1 && (apdat_.GetRepairCars() == 0 || group.CheckWorkOccupy())))
						{
							enabled = false;
						}
						if (enabled)
						{
							g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
							DrawCommand(g, commands[index], area[0] + (area[1] - area[0]) / 2, y, 2, index == value3_, 5, index == value3_, AppData.GetTouchCommandDLGSelect(917504, index));
						}
						else
						{
							g.SetColor(Graphics.GetColorOfRGB(128, 128, 128));
							DrawCommand(g, commands[index], area[0] + (area[1] - area[0]) / 2, y, 2, index == value3_, 5, index == value3_, Graphics.GetColorOfRGB(128, 128, 128), AppData.GetTouchCommandDLGSelect(917504, index));
						}
					}
				}
				else if (this.type_ == TYPE_RACE_GROUP)
				{
					g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
					DrawCommand(g, "設定する", 120, y, 2, true, 10, true, AppData.GetTouchCommandClick());
				}
				else if (this.type_ == TYPE_EMPROY_GROUP)
				{
					g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
					DrawCommand(g, "配属する", 120, y, 2, true, 10, true, AppData.GetTouchCommandClick());
				}
				else if (this.type_ == TYPE_DEVPARTS_GROUP)
				{
					g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
					DrawCommand(g, "設定する", 120, y, 2, true, 10, true, AppData.GetTouchCommandClick());
				}
				else
				{
					string command = string.Empty;
					if (this.type_ == TYPE_RESEARCH_GROUP)
					{
						command = "研究を開始する";
					}
					else if (this.type_ == TYPE_DEVCAR_GROUP)
					{
						command = "開発スタート";
					}
					else if (this.type_ == TYPE_TUNEUP_GROUP)
					{
						command = "改良を開始する";
					}
					// The start button is greyed when the group is empty or busy, but it is still
					// drawn with the same click command.
					if (group.GetMemberNum() > 0 && !group.CheckWorkOccupy())
					{
						g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
					}
					else
					{
						g.SetColor(Graphics.GetColorOfRGB(128, 128, 128));
					}
					DrawCommand(g, command, 120, y, 2, true, 10, true, AppData.GetTouchCommandClick());
				}
				// Group statuses fill a grid of 3 per row, 18 px apart, from the footer line down.
				// In English, labels drop to 11 pt, the first column moves 4 px left and the
				// numbers move 4 px right.
				y = GetBoxFooterY(box[WNDRET_BOX_BOTTOM]);
				for (int statusIndex = 0; statusIndex < Character.MAIN_STATUS.Length; statusIndex++)
				{
					int[] area = apdat_.GetEvenlyDivisionArea(box[WNDRET_BOX_LEFT] + 10, box[WNDRET_BOX_RIGHT] - 10, 10, statusIndex % 3, 3);
					int lineY = y + statusIndex / 3 * 18;
					int statusId = Character.MAIN_STATUS[statusIndex];
					g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
					Font font = g.GetFont(null);
					int size = font.GetSize();
					int offsetX = 0;
					if (MyFormBase.En())
					{
						Lib.SetFontSize(g, font, 11);
						if (statusIndex % 3 == 0)
						{
							offsetX = -4;
						}
					}
					g.DrawString(Character.STATUSNAME[statusId], area[0] + offsetX, lineY);
					Lib.SetFontSize(g, font, size);
					offsetX = 0;
					if (MyFormBase.En())
					{
						offsetX = 4;
					}
					apdat_.DrawNumImage(g, 60, group.GetStatus(statusId), area[1] + offsetX, lineY + 2, 0, 4);
				}
			}
			else if (this.type_ == TYPE_GARAGE || this.type_ == TYPE_RACE_MACHINE || this.type_ == TYPE_REPAIR_CAR)
			{
				string title = string.Empty;
				if (this.type_ == TYPE_GARAGE)
				{
					title = "ガレージ";
				}
				else if (this.type_ == TYPE_RACE_MACHINE)
				{
					title = "出場するマシン";
				}
				else if (this.type_ == TYPE_REPAIR_CAR)
				{
					title = "修理するマシン";
				}
				// page_ indexes list1_, which holds garage slot numbers; the header shows that
				// slot number plus one.
				int[] box = DrawWindow(g, 218, 178, title, 8, 24, 21, 80, WNDFLAG_BOX, page_, list1_.Length);
				int left = box[WNDRET_BOX_LEFT] + 10;
				int y = GetBoxHeaderY(box[WNDRET_BOX_TOP]);
				Car car = apdat_.garage_[list1_[page_]];
				y = GetBoxHeaderY(box[WNDRET_BOX_TOP]);
				g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
				g.DrawString(LT("第 <0>車庫", list1_[page_] + 1), (float)(box[WNDRET_BOX_LEFT] + 5), (float)y);
				g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
				// A null car marks an empty slot, shown as "空き" (empty).
				if (car != null)
				{
					g.DrawString(car.name_, 135f, (float)y, 2);
					g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
					string languageCode = Language.GetLanguageCode();
					// Only for the zh-CN language code, the drive name is shrunk to 8 pt.
					if ("zh-CN".Equals(languageCode))
					{
						Font font = g.GetFont(null);
						int size = font.GetSize();
						Lib.SetFontSize(g, font, 8);
						g.DrawString(apdat_.driveData_[car.drive_].name_, (float)(box[WNDRET_BOX_RIGHT] - 5), (float)y, 4);
						Lib.SetFontSize(g, font, size);
					}
					else
					{
						g.DrawString(apdat_.driveData_[car.drive_].name_, (float)(box[WNDRET_BOX_RIGHT] - 5), (float)y, 4);
					}
				}
				else
				{
					g.DrawString("空き", 135f, (float)y, 2);
				}
				// Only a garage car in state_ 0 gets a second scroll page, the command page.
				// scroll is forced to 0 in every other case, so those always show the status page.
				if (this.type_ == TYPE_GARAGE && car != null && car.state_ == 0)
				{
					DrawScroll(g, box, 2, 1, 0, scrollValue_, TOUCH_MASK_USER);
				}
				int scroll = scrollValue_;
				if (car == null || car.state_ != 0)
				{
					scroll = 0;
				}
				y = box[WNDRET_BOX_TOP] + 10;
				if (car != null)
				{
					int driver = -1;
					// The driver drawn with the car comes from save_.ints[30] or ints[32] when the
					// car id matches ints[31] or ints[33]. It is dropped when that character's
					// team_ is not 0.
					if (car.id_ == apdat_.save_.ints[31])
					{
						driver = apdat_.save_.ints[30];
					}
					else if (car.id_ == apdat_.save_.ints[33])
					{
						driver = apdat_.save_.ints[32];
					}
					if (driver != -1 && apdat_.characters_[driver].team_ != 0)
					{
						driver = -1;
					}
					apdat_.DrawCar(g, left + 20, y + 32, car.GetData(), 3, car.color_, driver, loopCounter_);
				}
				string[] labels = new string[3]
				{
					"速度",
					"加速",
					"ｶｰﾌﾞ"
				};
				int[] statusIds = new int[3]
				{
					0,
					1,
					2
				};
				Font statusFont = g.GetFont(null);
				int statusSize = statusFont.GetSize();
				if (MyFormBase.En())
				{
					Lib.SetFontSize(g, statusFont, 11);
				}
				// Each of the three status rows is 17 px tall, with a light rule 12 px under its
				// text.
				for (int index = 0; index < labels.Length; index++)
				{
					int lineY = y + index * 17 - 3;
					g.SetColor(Graphics.GetColorOfRGB(200, 200, 200));
					g.DrawLine((float)(left + 58), (float)(lineY + 12), (float)(box[WNDRET_BOX_RIGHT] - 10), (float)(lineY + 12), 1f);
					g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
					g.DrawString(labels[index], (float)(left + 60), (float)lineY);
					if (car != null)
					{
						int value = car.GetStatus(statusIds[index]);
						apdat_.DrawNumImage(g, 23, value, 147, lineY + 1, 0, 4);
						int barX = 152;
						apdat_.resCom_.DrawSeb(g, (float)barX, (float)(lineY + 1), 67, 0);
						int barValue = 0;
						// The bar is scaled in two parts. Values 0–400 fill 0–700 of 1000, and
						// above 400 each 500 adds 300. For example, 200 → 350, 650 → 700 +
						// 250·300/500 = 850, and 1000 → 1060, clamped to 1000.
						if (value < 400)
						{
							barValue = value * 700 / 400;
						}
						else
						{
							barValue = 700 + (value - 400) * 300 / 500;
						}
						barValue = AppData.Clamp(barValue, 0, 1000);
						// DrawSeb draws seb[67] filled to barValue out of 1000 over the empty bar
						// drawn just before.
						apdat_.DrawSeb(g, barX, lineY + 1, apdat_.resCom_.seb[67], apdat_.resCom_.img, 1, barValue, 1000);
					}
				}
				Lib.SetFontSize(g, statusFont, statusSize);
				y += 48;
				g.SetColor(Graphics.GetColorOfRGB(153, 153, 153));
				g.DrawLine((float)(box[WNDRET_BOX_LEFT] + 2), (float)y, (float)(box[WNDRET_BOX_RIGHT] - 3), (float)y, 1f);
				g.DrawLine((float)(left + 50), (float)(box[WNDRET_BOX_TOP] + 2), (float)(left + 50), (float)y, 1f);
				y += 5;
				int indent = 5;
				if (scroll == 0)
				{
					g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
					g.DrawString("耐久度", (float)left, (float)y);
					if (car != null)
					{
						apdat_.resCom_.DrawSeb(g, (float)(left + 40 + 5 + indent), (float)y, 46, 4);
						// The durability bar uses the same 0–1000 scale: durability_ × 1000 /
						// GetStatus(3). The text shows current / maximum.
						apdat_.DrawSeb(g, left + 40 + 5 + indent, y, apdat_.resCom_.seb[46], apdat_.resCom_.img, 5, car.durability_ * 1000 / car.GetStatus(3), 1000);
						g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
						g.DrawString(car.durability_ + " / " + car.GetStatus(3), (float)(box[WNDRET_BOX_RIGHT] - 10), (float)y, 4);
					}
					y += 18;
					g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
					g.DrawString("パーツ", (float)left, (float)y);
					if (car != null)
					{
						int empty = 0;
						for (int slot = 0; slot < car.parts_.Length; slot++)
						{
							// Parts icons are placed 18 px apart so the row ends at a fixed point.
							// For example, 4 slots put the first at 144 - 54 - 16 + 5 = 79, then
							// 97, 115 and 133. Empty slots use icon 18 and are counted for the
							// "空き" total.
							int x = 144 - (car.parts_.Length - 1) * 18 - 16 + slot * 18 + indent;
							int partsId = car.parts_[slot][0];
							if (partsId == -1)
							{
								apdat_.resCom_.DrawSeb(g, (float)x, (float)(y - 3), 8, 18);
							}
							else
							{
								apdat_.resCom_.DrawSeb(g, (float)x, (float)(y - 3), 8, apdat_.partsData_[partsId].GetTypeIcon());
							}
							if (partsId == -1)
							{
								empty++;
							}
						}
						g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
						g.DrawString2(LT("空き<0>", empty), (float)(box[WNDRET_BOX_RIGHT] - 10), (float)y, 4);
					}
				}
				else
				{
					// select_ 1, 2 and 3 highlight sell, disassemble and paint; select_ 0 gives
					// -1, which highlights none.
					int command = select_ - 1;
					int labelX = box[WNDRET_BOX_LEFT] + 10;
					// The buttons are centred between x 160 and 10 px inside the right edge.
					int buttonX = 160 + (box[WNDRET_BOX_RIGHT] - 10 - 160) / 2;
					g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
					g.DrawString("売却価格", (float)labelX, (float)y);
					g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
					g.DrawString(YEN("万", car.GetSalePrice()), 126f, (float)y, 2);
					DrawCommand(g, "売却", buttonX, y, 2, command == 0, 5, command == 0, AppData.GetTouchCommandDLGSelect(1));
					y += 18;
					Font font = g.GetFont(null);
					int size = font.GetSize();
					if (MyFormBase.En())
					{
						Lib.SetFontSize(g, font, 10);
					}
					g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
					g.DrawString("分析価値", labelX, y + (MyFormBase.En() ? 2 : 0));
					int analyzeResearchDataMax = car.GetData().GetAnalyzeResearchDataMax();
					int researchFromAnalyze = car.GetResearchFromAnalyze();
					// The analysis value is research from analysis as a percentage of the model's
					// maximum, shown as one of five words. The thresholds are 100, 70, 40 and 20;
					// for example, 30 of 120 gives 25, which is "低い" (low).
					int ratio = researchFromAnalyze * 100 / analyzeResearchDataMax;
					string valueLabel = string.Empty;
					if (ratio >= 100)
					{
						valueLabel = "非常に高い";
					}
					else if (ratio >= 70)
					{
						valueLabel = "高い";
					}
					else if (ratio >= 40)
					{
						valueLabel = "それなり";
					}
					else if (ratio >= 20)
					{
						valueLabel = "低い";
					}
					else
					{
						valueLabel = "非常に低い";
					}
					g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
					g.DrawString(valueLabel, 126f, (float)(y + (MyFormBase.En() ? 2 : 0)), 2);
					DrawCommand(g, "分解", buttonX, y + (MyFormBase.En() ? 2 : 0), 2, command == 1, 5, command == 1, AppData.GetTouchCommandDLGSelect(2));
					Lib.SetFontSize(g, font, size);
					y += 18;
					// The paint row appears only when BitUtil.Check(save_.ints[6], 32) holds.
					// Models failing Check(8) show "ｵﾘｼﾞﾅﾙ" (original) and a greyed button.
					if (BitUtil.Check(apdat_.save_.ints[6], 32))
					{
						g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
						g.DrawString("ペイント", (float)labelX, (float)y);
						if (car.GetData().Check(8))
						{
							g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
							g.DrawString(AppData.TEAMCOLOR_NAME[car.color_], 126f, (float)y, 2);
							DrawCommand(g, "変更", buttonX, y, 2, command == 2, 5, command == 2, AppData.GetTouchCommandDLGSelect(3));
						}
						else
						{
							g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
							g.DrawString("ｵﾘｼﾞﾅﾙ", 126f, (float)y, 2);
							g.SetColor(Graphics.GetColorOfRGB(128, 128, 128));
							DrawCommand(g, "変更", buttonX, y, 2, command == 2, 5, command == 2, Graphics.GetColorOfRGB(128, 128, 128), AppData.GetTouchCommandDLGSelect(3));
						}
					}
				}
				y = box[WNDRET_BOX_BOTTOM] - 18;
				// The road effect is the car's status 11 + the circuit's road_, minus 100, for the
				// entry at save_.ints[25]. For example, 115 shows "+15%" in blue, 100 shows "±0%",
				// and 90 shows "-10%" in red.
				if (this.type_ == TYPE_RACE_MACHINE)
				{
					EntryData entryData = apdat_.entryData_[apdat_.save_.ints[25]];
					CircuitData circuit = entryData.GetCircuit();
					g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
					g.DrawString("路面効果", 135f, (float)y, 4);
					int effect = car.GetStatus(11 + circuit.road_) - 100;
					if (effect == 0)
					{
						g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
					}
					else if (effect > 0)
					{
						g.SetColor(Graphics.GetColorOfRGB(0, 0, 255));
					}
					else
					{
						g.SetColor(Graphics.GetColorOfRGB(255, 0, 0));
					}
					g.DrawString(((effect == 0) ? "±" : ((effect >= 0) ? "+" : "")) + effect + "%", 145f, (float)y);
				}
				else if (this.type_ == TYPE_GARAGE && scrollValue_ == 0 && car != null)
				{
					// The garage status page lists statuses 11–13 in three equal columns, each
					// with a compatibility rank icon from GetCompatiRank.
					for (int index = 0; index < 3; index++)
					{
						int[] area = apdat_.GetEvenlyDivisionArea(box[WNDRET_BOX_LEFT] + 10, box[WNDRET_BOX_RIGHT] - 10, 10, index, 3);
						int statusId = 11 + index;
						g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
						Font font = g.GetFont(null);
						int size = font.GetSize();
						int offsetY = 0;
						int offsetX = 0;
						if (MyFormBase.En() && PartsData.IsRoadType(CarData.STATUSNAME[statusId]))
						{
							Lib.SetFontSize(g, font, 10);
							offsetY = 2;
							offsetX = 6;
						}
						g.DrawString(CarData.STATUSNAME[statusId], (float)area[0], (float)(y + offsetY));
						Lib.SetFontSize(g, font, size);
						int value = car.GetStatus(11 + index);
						int compatiRank = apdat_.GetCompatiRank(value);
						apdat_.resCom_.DrawSeb(g, (float)(area[1] - 14 + offsetX), (float)(y - 1), 43, compatiRank);
					}
				}
				y = box[WNDRET_BOX_BOTTOM] - 32;
				y = GetBoxFooterY(box[WNDRET_BOX_BOTTOM]);
				g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
				if (type_ == TYPE_GARAGE)
				{
					// On the status page the footer depends on the car. An empty slot offers
					// development. state_ 1 or 2 shows the owning group's progress as mecTime_ ×
					// 100 / mecMaxTime_. Any other state offers parts installation.
					if (scroll == 0)
					{
						if (car == null)
						{
							DrawCommand(g, "新車を開発する", 120, y, 2, true, 10, true, AppData.GetTouchCommandClick());
						}
						else if (car.state_ == 1 || car.state_ == 2)
						{
							int carGroup = apdat_.GetCarGroup(car);
							int progress = apdat_.groups_[carGroup].mecTime_ * 100 / apdat_.groups_[carGroup].mecMaxTime_;
							g.DrawString(LT("開発中 <0>%", progress), 120f, (float)y, 2);
						}
						else
						{
							DrawCommand(g, "パーツの組み込み", 120, y, 2, true, 10, true, AppData.GetTouchCommandClick());
						}
					}
					else
					{
						// On the command page the footer explains the highlighted command, using
						// the same select_ - 1 mapping as above.
						int command = select_ - 1;
						g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
						if (command == 0)
						{
							g.DrawString("売却してお金を手に入れます", 120f, (float)y, 2);
						}
						else if (command == 1)
						{
							g.DrawString("研究データを取り出します", 120f, (float)y, 2);
						}
						else if (command == 2)
						{
							g.DrawString("ボディの色を変更します", 120f, (float)y, 2);
						}
					}
					// For scrollable cars an arrow icon bobs 1 px, switching every 5 ticks of
					// loopCounter_. It uses frame 1 on the status page and frame 0 on the command
					// page.
					if (car != null && car.state_ == 0)
					{
						if (scroll == 0)
						{
							apdat_.resCom_.DrawSeb(g, 116f, (float)(box[WNDRET_BOX_BOTTOM] - 4 - loopCounter_ / 5 % 2), 7, 1);
						}
						else
						{
							apdat_.resCom_.DrawSeb(g, 116f, (float)(box[WNDRET_BOX_BOTTOM] - 5 + loopCounter_ / 5 % 2), 7, 0);
						}
					}
				}
				else if (type_ == TYPE_RACE_MACHINE)
				{
					// A car in state_ 1 gets a grey "設定する" (set) button, still with the same click
					// command.
					if (car.state_ == 1)
					{
						g.SetColor(Graphics.GetColorOfRGB(128, 128, 128));
					}
					DrawCommand(g, "設定する", 120, y, 2, true, 10, true, AppData.GetTouchCommandClick());
				}
				else if (type_ == TYPE_REPAIR_CAR)
				{
					g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
					DrawCommand(g, "修理する", 120, y, 2, true, 10, true, AppData.GetTouchCommandClick());
				}
			}
			else
			{
				// Every type not handled above is drawn by DrawMembersAndReports, including group
				// info's second scroll page.
				DrawMembersAndReports(g);
			}
		}
	}
}
