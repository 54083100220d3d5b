/*
 * Draws one frame of a sub-window whose layout is chosen by type_: team summary, sponsor lists and
 * details, laboratory research list, driver training or level-up animation, and parts or car
 * tuning. Each branch opens a window with DrawWindow, reads box edges from the returned array
 * through the WNDRET indexes, and lays out text, sprites and touch areas from the shared apdat_
 * data and save slots. Selection and paging come from fields set elsewhere (select_, page_,
 * scrollValue_, list1_). Animated branches key their steps to mode_ and frame_, so the drawn stage
 * follows those counters. Touch regions registered here carry TOUCH_MASK_USER plus the row index.
 */
using System;
using System.Runtime.CompilerServices;
using java.lang;
using java.util;
using main;
using data;
using kairo.unity.graph;
using kairo.unity.surface;
using kairo.unity.ui;
using kairo.unity.util;
namespace form
{
	public partial class SubForm : MyFormBase
	{
		private void DrawOfficeAndTuning(Graphics g)
		{
			// Team info has two pages (the last DrawWindow argument is 2): page 0 is the summary
			// with the member group, page 1 is the grid of car types.
			if (this.type_ == TYPE_TEAMINFO)
			{
				int[] box = this.DrawWindow(g, 218, 186, " ﾁｰﾑ情報", 8, 24, 8, 80, MyFormBase.WNDFLAG_BOX, this.page_, 2);
				data.TeamData teamData = this.apdat_.teamData_[0];
				// left is the x shared by every left-column label; numbers are drawn right-aligned
				// (anchor 4) either at x 120 or at the box's right edge minus 10.
				int left = box[MyFormBase.WNDRET_BOX_LEFT] + 10;
				int y = this.GetBoxHeaderY(box[MyFormBase.WNDRET_BOX_TOP]);
				if (this.page_ == 0)
				{
					g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
					g.DrawString(teamData.name_, 120f, (float)y, 2);
					// The header line is drawn at the header y first, then y is reset to the top
					// of the box so the body rows start below the header.
					y = box[MyFormBase.WNDRET_BOX_TOP] + 12;
					g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
					g.DrawString("所属ｶﾃｺﾞﾘ", (float)left, (float)y);
					// save_.ints[37] indexes entryData_; a state_ of 0 prints the dash placeholder
					// instead of the entry's name.
					data.EntryData entryData = this.apdat_.entryData_[this.apdat_.save_.ints[37]];
					g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
					if (entryData.state_ == 0)
					{
						g.DrawString("--------", (float)(box[MyFormBase.WNDRET_BOX_RIGHT] - 10), (float)y, 4);
					}
					else
					{
						g.DrawString(entryData.name_, (float)(box[MyFormBase.WNDRET_BOX_RIGHT] - 10), (float)y, 4);
					}
					y += 30;
					// list1_[0] and list1_[1] give the span of the member layout; subtracting half
					// its width from 120 centres the group. For example, a span of 0 to 80 gives
					// originX = 120 - 40 = 80.
					int originX = 120 - (this.list1_[1] - this.list1_[0]) / 2;
					for (int i = 0; i < this.ary1_.Size(); i++)
					{
						// Each ary1_ element is an int array of character id, x offset and y
						// offset, relative to originX and to y + 30.
						int[] member = (int[])this.ary1_.ElementAt(i);
						int charaId = member[0];
						int height = 12;
						// Characters for which Check(4) is true are drawn at height 3 instead of
						// the default 12.
						if (this.apdat_.characters_[charaId].Check(4))
						{
							height = 3;
						}
						this.apdat_.DrawHuman(g, originX + member[1], y + 30 + member[2], height, 0, charaId, 0, -1, this.apdat_.teamData_[0].color_);
					}
					y += 37;
					// The current font size is kept so it can be restored after the English build
					// shrinks the text to 10; the restore comes after the last summary row.
					Font font = g.GetFont(null);
					int size = font.GetSize();
					if (MyFormBase.En())
					{
						Lib.SetFontSize(g, font, 10);
					}
					g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
					g.DrawString("総勢", (float)left, (float)y);
					int count = 0;
					int salary = 0;
					// Headcount and monthly salary are the sums of GetMemberNum and
					// GetMechanicCost over every group.
					for (int j = 0; j < this.apdat_.groups_.Length; j++)
					{
						count += this.apdat_.groups_[j].GetMemberNum();
						salary += this.apdat_.groups_[j].GetMechanicCost();
					}
					g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
					g.DrawString(MyFormBase.LT("<0>人", (long)count), 120f, (float)y, 4);
					g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
					g.DrawString("月給", 125f, (float)y);
					g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
					g.DrawString(MyFormBase.YEN("万", (long)salary), (float)(box[MyFormBase.WNDRET_BOX_RIGHT] - 10), (float)y, 4);
					y += 22;
					g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
					g.DrawString("賞金", (float)left, (float)y);
					g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
					g.DrawString(MyFormBase.YEN("万", this.apdat_.save_.lngs[2]), 120f, (float)y, 4);
					g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
					g.DrawString("成績", 125f, (float)y);
					g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
					// LT gets both values in one string split by a tab; they fill the <0> and <1>
					// slots of the template in that order.
					g.DrawString(MyFormBase.LT("<0>戦<1>勝", this.apdat_.save_.ints[51] + "\t" + this.apdat_.save_.ints[52]), (float)(box[MyFormBase.WNDRET_BOX_RIGHT] - 10), (float)y, 4);
					y += 16;
					g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
					g.DrawString("車種", (float)left, (float)y);
					count = 0;
					// The car count only counts carData_ entries with state_ equal to 1; the parts
					// count below only counts partsData_ entries with state_ equal to 2.
					for (int k = 0; k < this.apdat_.carData_.Length; k++)
					{
						if (this.apdat_.carData_[k].state_ == 1)
						{
							count++;
						}
					}
					g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
					g.DrawString(MyFormBase.LT("<0>種", (long)count), 120f, (float)y, 4);
					g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
					g.DrawString("ﾊﾟｰﾂ", 125f, (float)y);
					count = 0;
					for (int l = 0; l < this.apdat_.partsData_.Length; l++)
					{
						if (this.apdat_.partsData_[l].state_ == 2)
						{
							count++;
						}
					}
					g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
					g.DrawString(MyFormBase.LT("<0>種", (long)count), (float)(box[MyFormBase.WNDRET_BOX_RIGHT] - 10), (float)y, 4);
					Lib.SetFontSize(g, font, size);
				}
				else
				{
					g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
					g.DrawString("手に入れた車種の一覧", 120f, (float)y, 2);
					y = box[MyFormBase.WNDRET_BOX_TOP] + 12;
					// Cars are laid out five per row: m % 5 picks the column of the evenly divided
					// box width and m / 5 picks a 40-pixel row. For example, car 7 goes to column
					// 2 of the second row, at y + 70.
					for (int m = 0; m < this.apdat_.carData_.Length; m++)
					{
						int[] evenlyDivisionArea = this.apdat_.GetEvenlyDivisionArea(box[MyFormBase.WNDRET_BOX_LEFT] + 10, box[MyFormBase.WNDRET_BOX_RIGHT] - 10, 0, m % 5, 5);
						int carY = y + 30 + m / 5 * 40;
						// A car whose state_ is 0 is drawn as a human sprite with id 1000 + m
						// instead of the car itself.
						if (this.apdat_.carData_[m].state_ == 0)
						{
							this.apdat_.DrawHuman(g, evenlyDivisionArea[0] + (evenlyDivisionArea[1] - evenlyDivisionArea[0]) / 2, carY, 2, 4, 1000 + m, 0, -1, this.apdat_.teamData_[0].color_);
						}
						else
						{
							this.apdat_.DrawCar(g, evenlyDivisionArea[0] + (evenlyDivisionArea[1] - evenlyDivisionArea[0]) / 2, carY, this.apdat_.carData_[m], 4, this.apdat_.teamData_[0].color_, -1, this.loopCounter_);
						}
					}
				}
			}
			else if (this.type_ == TYPE_SPONSOR_SPACE)
			{
				// The English build makes the window 16 pixels taller; the title puts the team
				// name into the sponsor template.
				int[] box = this.DrawWindow(g, 202, 150 + ((!MyFormBase.En()) ? 0 : 16), MyFormBase.LT("<0> ｽﾎﾟﾝｻｰ", this.apdat_.teamData_[0].name_), 8, 8, 21, 80, MyFormBase.WNDFLAG_BOX);
				int left = box[MyFormBase.WNDRET_BOX_LEFT] + 10;
				int y = this.GetBoxHeaderY(box[MyFormBase.WNDRET_BOX_TOP]);
				// The header y is discarded right away; this branch anchors everything to the box
				// bottom, starting 50 pixels above it for the room scene.
				y = box[MyFormBase.WNDRET_BOX_BOTTOM] - 50;
				int offsetY = 0;
				if (MyFormBase.En())
				{
					offsetY = -20;
				}
				this.apdat_.resRoom_.DrawSeb(g, 120f, (float)(y + offsetY), 8, 0);
				this.apdat_.resRoom_.DrawSeb(g, 70f, (float)(y + offsetY), 7, 0);
				this.apdat_.resRoom_.DrawSeb(g, 90f, (float)(y + offsetY), 7, 1);
				this.apdat_.resRoom_.DrawSeb(g, 150f, (float)(y + offsetY), 7, 2);
				this.apdat_.DrawResident(g, 170, y + offsetY, 0, 0, 0);
				y = box[MyFormBase.WNDRET_BOX_BOTTOM] - 17 - 12 - 8;
				// The free-slot count is the capacity in save_.ints[34] minus the number of signed
				// sponsors; the signed count is read separately for the label.
				int freeSlots = this.apdat_.save_.ints[34] - this.apdat_.sponsors_.Size();
				int sponsorCount = this.apdat_.sponsors_.Size();
				int totalPay = 0;
				// sponsors_ holds boxed sponsor ids; each one indexes sponsorData_, and its base
				// pay is added to the total shown on the first command.
				for (int i = 0; i < this.apdat_.sponsors_.Size(); i++)
				{
					int sponsorId = ((JInteger)this.apdat_.sponsors_.ElementAt(i)).IntValue();
					totalPay += this.apdat_.sponsorData_[sponsorId].GetBasePay();
				}
				g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
				g.DrawString(MyFormBase.LT("契約 <0>社", (long)sponsorCount), (float)left, (float)(y + ((!MyFormBase.En()) ? 0 : -26)));
				g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
				// The touch margins are set just before each DrawCommand, so each command row gets
				// its own margin settings.
				AppData.AddTouchCommandMargin(20, 0, 20, 0);
				// Command 0 shows the total pay and is highlighted when select_ is 0; command 1
				// shows the free slots for select_ 1. The footer text changes with the same index.
				this.DrawCommand(g, MyFormBase.YEN("万", (long)totalPay), box[MyFormBase.WNDRET_BOX_RIGHT] - 10, y + ((!MyFormBase.En()) ? 0 : -10), 4, this.select_ == 0, this.select_ == 0, AppData.GetTouchCommandDLGSelect(0));
				y += 17;
				g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
				g.DrawString("残りｽﾎﾟﾝｻｰ枠", (float)left, (float)(y + ((!MyFormBase.En()) ? 0 : -14)));
				g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
				AppData.AddTouchCommandMargin(0, 20, 20, 0);
				this.DrawCommand(g, MyFormBase.LT("<0>社", (long)freeSlots), box[MyFormBase.WNDRET_BOX_RIGHT] - 10, y, 4, this.select_ == 1, this.select_ == 1, AppData.GetTouchCommandDLGSelect(1));
				bool hasNew = false;
				// The badge is drawn if at least one non-null sponsor is enabled, has state_ 1 and
				// is still flagged new_; one match is enough.
				for (int j = 0; j < this.apdat_.sponsorData_.Length; j++)
				{
					data.SponsorData sponsorData = this.apdat_.sponsorData_[j];
					if (sponsorData != null && sponsorData.CheckEnable() && sponsorData.state_ == 1 && sponsorData.new_)
					{
						hasNew = true;
					}
				}
				if (hasNew)
				{
					// The English build moves the badge another 52 pixels left, clear of the wider
					// label.
					this.apdat_.resCom_.DrawSeb(g, (float)(box[MyFormBase.WNDRET_BOX_RIGHT] - 52 + ((!MyFormBase.En()) ? 0 : -52)), (float)(y + 2), 16);
				}
				y = this.GetBoxFooterY(box[MyFormBase.WNDRET_BOX_BOTTOM]);
				g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
				if (this.select_ == 0)
				{
					g.DrawString("現在のｽﾎﾟﾝｻｰが見れます", 120f, (float)y, 2);
				}
				else
				{
					g.DrawString("新しいｽﾎﾟﾝｻｰを探します", 120f, (float)y, 2);
				}
			}
			else if (this.type_ == TYPE_SPONSOR_CONTRACT || this.type_ == TYPE_SPONSOR_INFO || this.type_ == TYPE_SPONSOR_INTRODUCTION)
			{
				// The contract, current-sponsor and introduction views share one layout; only the
				// title, the effect row and the command differ.
				string title = string.Empty;
				if (this.type_ == TYPE_SPONSOR_CONTRACT)
				{
					title = "ｽﾎﾟﾝｻｰ候補";
				}
				else if (this.type_ == TYPE_SPONSOR_INFO)
				{
					title = "現在のｽﾎﾟﾝｻｰ";
				}
				else
				{
					title = "ｽﾎﾟﾝｻｰの紹介";
				}
				// The page count is list1_.Length, and list1_[page_] picks which sponsor the
				// current page shows.
				int[] box = this.DrawWindow(g, 198, 166, title, 8, 24, 21, 80, MyFormBase.WNDFLAG_BOX, this.page_, this.list1_.Length);
				int left = box[MyFormBase.WNDRET_BOX_LEFT] + 10;
				int y = this.GetBoxHeaderY(box[MyFormBase.WNDRET_BOX_TOP]);
				data.SponsorData sponsorData = this.apdat_.sponsorData_[this.list1_[this.page_]];
				this.apdat_.resCom_.DrawSeb(g, (float)(box[MyFormBase.WNDRET_BOX_LEFT] + 4), (float)(y - 2), 8, sponsorData.icon_);
				g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
				Font font = g.GetFont(null);
				int size = font.GetSize();
				bool smallFont = false;
				// In en-US, two business categories whose text is too long are drawn at size 10
				// and moved down one pixel; the size is restored at once.
				if (Language.GetLanguageCode() == "en-US")
				{
					if (data.SponsorData.BUSINESS_CATEGORY[sponsorData.business_].Equals("ｶｰ用品"))
					{
						smallFont = true;
					}
					if (data.SponsorData.BUSINESS_CATEGORY[sponsorData.business_].Equals("技術系"))
					{
						smallFont = true;
					}
					if (smallFont)
					{
						Lib.SetFontSize(g, font, 10);
					}
				}
				g.DrawString(data.SponsorData.BUSINESS_CATEGORY[sponsorData.business_], (float)(box[MyFormBase.WNDRET_BOX_LEFT] + 30), (float)(y + ((!smallFont) ? 0 : 1)));
				Lib.SetFontSize(g, font, size);
				int nameOffset = 0;
				// In Korean the sponsor name is shifted 10 pixels right.
				if (Language.GetLanguageCode() == "ko")
				{
					nameOffset = 10;
				}
				g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
				g.DrawString(sponsorData.name_, (float)(150 + nameOffset), (float)y, 2);
				if (sponsorData.new_)
				{
					this.apdat_.resCom_.DrawSeb(g, (float)box[MyFormBase.WNDRET_BOX_LEFT], (float)(box[MyFormBase.WNDRET_BOX_TOP] - 1), 16);
				}
				// The explanation wraps inside the box width less 10 pixels of padding on each
				// side.
				TextLayout.Draw(g, sponsorData.explain_, (float)(box[MyFormBase.WNDRET_BOX_LEFT] + 10), (float)(box[MyFormBase.WNDRET_BOX_TOP] + 20), (float)(box[MyFormBase.WNDRET_BOX_RIGHT] - box[MyFormBase.WNDRET_BOX_LEFT] - 20), 32f, Graphics.GetColorOfRGB(30, 30, 30), 6, 0);
				y = box[MyFormBase.WNDRET_BOX_BOTTOM] - 36;
				font = g.GetFont(null);
				size = font.GetSize();
				if (Language.GetLanguageCode() == "en-US")
				{
					Lib.SetFontSize(g, font, 10);
				}
				// Candidate and introduction pages label the expected effect with hope_; the
				// current-sponsor page shows the achieved attention_ instead.
				if (this.type_ == TYPE_SPONSOR_CONTRACT || this.type_ == TYPE_SPONSOR_INTRODUCTION)
				{
					g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
					g.DrawString("期待効果", (float)left, (float)y);
					g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
					g.DrawString(JString.ValueOf(sponsorData.hope_), 115f, (float)y, 4);
				}
				else
				{
					g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
					g.DrawString("宣伝効果", (float)left, (float)y);
					g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
					g.DrawString(JString.ValueOf(sponsorData.attention_), 115f, (float)y, 4);
				}
				Lib.SetFontSize(g, font, size);
				// The gauge fill is attention_ as a share of hope_ in thousandths, for example
				// attention 30 of hope 120 gives 250. Candidates always show an empty gauge
				// because attention is set to 0.
				int attention = sponsorData.attention_;
				if (this.type_ == TYPE_SPONSOR_CONTRACT)
				{
					attention = 0;
				}
				this.apdat_.resCom_.DrawSeb(g, 125f, (float)(y + 1), 66, 2);
				this.apdat_.DrawSeb(g, 125, y + 1, this.apdat_.resCom_.seb[66], this.apdat_.resCom_.img, 3, attention * 1000 / sponsorData.hope_, 1000);
				// The sprite after the gauge uses frame 1 once bonusGet_ is set and frame 0
				// otherwise.
				int bonusFrame = 0;
				if (sponsorData.bonusGet_)
				{
					bonusFrame = 1;
				}
				this.apdat_.resCom_.DrawSeb(g, (float)(box[MyFormBase.WNDRET_BOX_RIGHT] - 10 - 12 - 2), (float)(y - 2), 39, bonusFrame);
				y += 16;
				g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
				g.DrawString("ｽﾎﾟﾝｻｰ料", (float)(box[MyFormBase.WNDRET_BOX_LEFT] + 10), (float)y);
				g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
				g.DrawString(MyFormBase.YEN("万", (long)sponsorData.GetBasePay()), (float)(box[MyFormBase.WNDRET_BOX_RIGHT] - 10), (float)y, 4);
				y = this.GetBoxFooterY(box[MyFormBase.WNDRET_BOX_BOTTOM]);
				// The footer command depends on type_. The introduction and current-sponsor
				// commands are drawn in red, the candidate command in dark grey.
				if (this.type_ == TYPE_SPONSOR_CONTRACT)
				{
					g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
					this.DrawCommand(g, "契約を申請する", 120, y, 2, true, 10, true, AppData.GetTouchCommandClick());
				}
				else if (this.type_ == TYPE_SPONSOR_INTRODUCTION)
				{
					g.SetColor(Graphics.GetColorOfRGB(255, 0, 0));
					this.DrawCommand(g, "紹介してもらう", 120, y, 2, true, 10, true, AppData.GetTouchCommandClick());
				}
				else
				{
					g.SetColor(Graphics.GetColorOfRGB(255, 0, 0));
					this.DrawCommand(g, "契約を解除する", 120, y, 2, true, 10, true, AppData.GetTouchCommandClick());
				}
				// list2_, when present, is indexed by sponsor id, and its count goes up by one on
				// each frame this sponsor's page is drawn.
				if (this.list2_ != null)
				{
					this.list2_[sponsorData.id_]++;
				}
			}
			else if (this.type_ == TYPE_LABORATORY)
			{
				int[] box = this.DrawWindow(g, 218, 186, "新しい技術を研究出来ます", 8, 24, 21, 80, MyFormBase.WNDFLAG_BOX);
				int left = box[MyFormBase.WNDRET_BOX_LEFT] + 10;
				int y = this.GetBoxHeaderY(box[MyFormBase.WNDRET_BOX_TOP]);
				// DrawScroll gets the total item count and the four visible rows, so scrollValue_
				// below always starts a window of at most four items.
				this.DrawScroll(g, box, this.list1_.Length, 4, 0, TOUCH_MASK_USER);
				y = this.GetBoxHeaderY(box[MyFormBase.WNDRET_BOX_TOP]);
				g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
				// The English build moves the rank column 10 pixels left and the research column
				// 10 pixels right, and draws the research label at size 10.
				g.DrawString("ﾗﾝｸ", (float)(box[MyFormBase.WNDRET_BOX_RIGHT] - 58 + ((!MyFormBase.En()) ? 0 : -10)), (float)y, 4);
				Font font = g.GetFont(null);
				int size = font.GetSize();
				if (MyFormBase.En())
				{
					Lib.SetFontSize(g, font, 10);
				}
				g.DrawString("研究ﾃﾞｰﾀ", (float)(box[MyFormBase.WNDRET_BOX_RIGHT] - 5 + ((!MyFormBase.En()) ? 0 : 10)), (float)y, 4);
				Lib.SetFontSize(g, font, size);
				y = box[MyFormBase.WNDRET_BOX_TOP] + 10;
				// Rows run from scrollValue_ to scrollValue_ + 3 and stop early at the end of
				// list1_; each row is 18 pixels tall.
				for (int i = this.scrollValue_; i < this.scrollValue_ + 4; i++)
				{
					if (i >= this.list1_.Length)
					{
						break;
					}
					data.ItemData itemData = this.apdat_.itemData_[this.list1_[i]];
					if (this.select_ == i)
					{
						g.SetColor(AppData.COLOR_SELECT_BG);
						g.FillRect((float)(left + 20 - 1), (float)(y - 1), (float)(box[MyFormBase.WNDRET_BOX_RIGHT] - 10 - (left + 20) + 1), 14f);
					}
					// The row's touch id is TOUCH_MASK_USER ORed with the absolute list index i,
					// not the visible row number.
					surface.GameView.AddTouch(g, 11, left + 20 - 1, y - 1, box[MyFormBase.WNDRET_BOX_RIGHT] - 10 - (left + 20) + 1, 14, TOUCH_MASK_USER | i, TouchOption.Create(16));
					this.apdat_.resCom_.DrawSeb(g, (float)left, (float)(y - 2), 8, itemData.GetIcon());
					int rank = itemData.GetRank();
					// GetRank returns -1 for items with no rank, and then the rank sprite is left
					// out.
					if (rank != -1)
					{
						this.apdat_.resCom_.DrawSeb(g, (float)(box[MyFormBase.WNDRET_BOX_RIGHT] - 70 + ((!MyFormBase.En()) ? 0 : -10)), (float)y, 34, rank);
					}
					g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
					g.DrawString(itemData.name_, (float)(left + 20), (float)y);
					int numImage = 44;
					// The research figure switches from number image 44 to 63 when a positive
					// requirement is greater than save_.ints[22]. The same test is used for tuning
					// costs below.
					if (itemData.researchData_ > 0 && this.apdat_.save_.ints[22] < itemData.researchData_)
					{
						numImage = 63;
					}
					this.apdat_.DrawNumImage(g, numImage, (long)itemData.researchData_, box[MyFormBase.WNDRET_BOX_RIGHT] - 10, y, 0, 4);
					// A new item gets a badge, and its list2_ slot (by item id) goes up by one on
					// each frame it is drawn.
					if (itemData.new_)
					{
						this.apdat_.resCom_.DrawSeb(g, (float)(left - 6), (float)(y - 2), 16);
						this.list2_[itemData.id_]++;
					}
					if (this.select_ == i)
					{
						this.apdat_.resCom_.seb[1].Draw(g, (float)(left - 10), (float)(y + 6), this.apdat_.resCom_.img, -1);
					}
					y += 18;
				}
				// A divider 38 pixels above the box bottom separates the list from the detail area
				// for the selected item.
				y = box[MyFormBase.WNDRET_BOX_BOTTOM] - 32 - 6;
				g.SetColor(Graphics.GetColorOfRGB(153, 153, 153));
				g.DrawLine((float)(box[MyFormBase.WNDRET_BOX_LEFT] + 2), (float)y, (float)(box[MyFormBase.WNDRET_BOX_RIGHT] - 3), (float)y, 1f);
				y += 5;
				data.ItemData selectedItem = null;
				// select_ past the end of list1_ leaves selectedItem null, and the detail area
				// stays empty.
				if (this.select_ < this.list1_.Length)
				{
					selectedItem = this.apdat_.itemData_[this.list1_[this.select_]];
				}
				if (selectedItem != null)
				{
					// An item whose first script entry starts with 9 shows the stats of the part
					// named by that entry's second value; any other item shows its wrapped
					// explanation text.
					if (selectedItem.execsScript_.Length > 0 && selectedItem.execsScript_[0][0] == 9)
					{
						data.PartsData partsData = this.apdat_.partsData_[selectedItem.execsScript_[0][1]];
						int[] performance = partsData.GetPerformance(true);
						Vector vector = new Vector();
						// The -1 entry in first place is a marker for a cell that shows the part
						// type name; the real entries are the parameter indexes.
						vector.AddElement(new JInteger(-1));
						for (int j = 0; j < performance.Length; j++)
						{
							// Only parameters that have a nonzero value and a nonzero
							// PERPARAMS[j][1] flag are listed.
							if (performance[j] != 0)
							{
								if (data.PartsData.PERPARAMS[j][1] != 0)
								{
									if (performance[j] != 0)
									{
										vector.AddElement(new JInteger(j));
									}
								}
							}
						}
						// The number of columns depends on the count: 1 to 3 entries fit on one
						// row, 4 entries make a 2 by 2 grid, and 5 or more use three columns. For
						// example, 5 entries make rows of 3 and 2.
						int columns = 0;
						if (vector.Size() == 1)
						{
							columns = 1;
						}
						else if (vector.Size() == 2)
						{
							columns = 2;
						}
						else if (vector.Size() == 3)
						{
							columns = 3;
						}
						else if (vector.Size() == 4)
						{
							columns = 2;
						}
						else
						{
							columns = 3;
						}
						for (int k = 0; k < vector.Size(); k++)
						{
							// k % columns picks the column and k / columns the 16-pixel row, so
							// with 4 entries item 3 sits in column 1 of the second row.
							int[] evenlyDivisionArea = this.apdat_.GetEvenlyDivisionArea(box[MyFormBase.WNDRET_BOX_LEFT] + 10, box[MyFormBase.WNDRET_BOX_RIGHT] - 10, 10, k % columns, columns);
							int param = ((JInteger)vector.ElementAt(k)).IntValue();
							int rowY = y + k / columns * 16;
							if (param == -1)
							{
								g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
								g.DrawString(partsData.GetPartsType().name_, (float)(evenlyDivisionArea[0] + (evenlyDivisionArea[1] - evenlyDivisionArea[0]) / 2), (float)rowY, 2);
							}
							else
							{
								string paramName = data.PartsData.PERNAMES[param];
								int value = performance[param];
								size = font.GetSize();
								bool smallFont = false;
								// Road-type parameter names are drawn at size 10 and one pixel
								// lower in English, and the size is restored once the width has
								// been measured.
								if (MyFormBase.En() && data.PartsData.IsRoadType(paramName))
								{
									smallFont = true;
									Lib.SetFontSize(g, font, 10);
								}
								g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
								g.DrawString(paramName, evenlyDivisionArea[0], (float)(rowY + ((!smallFont) ? 0 : 1)));
								// The space needed is the label width plus 6 pixels per digit,
								// plus 6 more for positive values. If this is wider than the cell,
								// the right edge moves out so the right-aligned value stays clear
								// of the label. For example, a 30-pixel label and value 12 need 48
								// pixels, so a 40-pixel cell grows to 48.
								int width = g.GetFont(null).StringWidth(paramName) + StringEx.Length(JString.ValueOf(value)) * 6;
								if (value > 0)
								{
									width += 6;
								}
								if (width > evenlyDivisionArea[1] - evenlyDivisionArea[0])
								{
									evenlyDivisionArea[1] = evenlyDivisionArea[0] + width;
								}
								Lib.SetFontSize(g, font, size);
								g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
								// Negative values are drawn in red; zero and positive values stay
								// dark grey.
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
								g.DrawString(JString.ValueOf(value), (float)evenlyDivisionArea[1], (float)rowY, 4);
							}
						}
						// The part's explanation goes on the second line, so it only shows when
						// all entries fit on the first row (three or fewer).
						if (StringEx.Length(partsData.explain_) > 0 && vector.Size() <= 3)
						{
							g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
							g.DrawString2(partsData.explain_, 120f, (float)(y + 16), 2);
						}
					}
					else
					{
						TextLayout.Draw(g, selectedItem.explain_, (float)(box[MyFormBase.WNDRET_BOX_LEFT] + 5), (float)y, (float)(box[MyFormBase.WNDRET_BOX_RIGHT] - 5 - (box[MyFormBase.WNDRET_BOX_LEFT] + 5)), 32f, Graphics.GetColorOfRGB(30, 30, 30), 4, 0);
					}
				}
				y = this.GetBoxFooterY(box[MyFormBase.WNDRET_BOX_BOTTOM]);
				g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
				g.DrawString("タッチで研究を開始します", 120f, (float)y, 2);
			}
			else if (this.type_ == TYPE_TRAINING || this.type_ == TYPE_LEVELUP)
			{
				// Training reads the driver of group value1_; level-up uses chara_. Both share the
				// same layout, and training adds a 16-pixel taller window, a paged title and
				// arrows.
				data.Character unit = this.chara_;
				string title = "レベルアップ";
				int flags = MyFormBase.WNDFLAG_BOX;
				int extraHeight = 0;
				if (this.type_ == TYPE_TRAINING)
				{
					unit = this.apdat_.characters_[this.apdat_.groups_[this.value1_].driver_];
					// The title page number is select_ / 5 + 1, because training options are shown
					// five per page. The side arrows only appear in list mode with more than one
					// page.
					title = MyFormBase.LT("訓練 <0>/<1>", this.select_ / 5 + 1 + "\t" + this.pagesNum_);
					extraHeight = 16;
					if (1 < this.pagesNum_ && this.mode_ == 0)
					{
						flags |= (MyFormBase.WNDFLAG_LEFT_ARW | MyFormBase.WNDFLAG_RIGHT_ARW);
					}
				}
				int[] box = this.DrawWindow(g, 218, 142 + extraHeight, title, 8, 8, 21 + extraHeight, 80, flags);
				int left = box[MyFormBase.WNDRET_BOX_LEFT] + 10;
				int y = this.GetBoxHeaderY(box[MyFormBase.WNDRET_BOX_TOP]);
				y = this.GetBoxHeaderY(box[MyFormBase.WNDRET_BOX_TOP]);
				// The two header y values are overwritten; rows in this branch start 10 pixels
				// below the box top.
				y = box[MyFormBase.WNDRET_BOX_TOP] + 10;
				int textX = box[MyFormBase.WNDRET_BOX_LEFT] + 10 + 24;
				bool drivesCar = false;
				// Animation type 4 draws the driver in the car instead of on foot, but only while
				// a training is running or showing its result (mode_ not 0).
				if (this.mode_ != 0 && this.type_ == TYPE_TRAINING && this.apdat_.trainingData_[this.list1_[this.select_]].animation_ == 4)
				{
					drivesCar = true;
				}
				int bodyType = 1;
				int bodyFrame = this.apdat_.GetBodyFrame(bodyType, this.loopCounter_);
				// In mode 1 (in progress), the animation type picks the body sprite, and the frame
				// steps once every frameWait ticks starting at frame 1. For example, frameWait 5
				// with 4 frames shows frame (1 + frame_/5) % 4.
				if (this.mode_ == 1)
				{
					data.TrainingData training = null;
					if (this.type_ == TYPE_TRAINING)
					{
						training = this.apdat_.trainingData_[this.list1_[this.select_]];
					}
					int animation = 0;
					if (training != null)
					{
						animation = training.animation_;
					}
					if (animation == 0)
					{
						bodyType = 17;
					}
					else if (animation == 1)
					{
						bodyType = 18;
					}
					else if (animation == 2)
					{
						bodyType = 20;
					}
					else if (animation == 3)
					{
						bodyType = 19;
					}
					int frameWait = AppData.BODY_PARAMS[bodyType][1];
					int maxFrame = this.apdat_.resBody_.seb[bodyType].GetMaxFrame();
					bodyFrame = (1 + this.frame_ / frameWait + 0) % maxFrame;
					int duration = maxFrame * frameWait;
					// The play time is rounded down to a whole number of animation cycles. For
					// example, 4 frames times 5 ticks is 20, and 40 / 20 * 20 = 40 ticks, after
					// which the pose resets to frame 0.
					if (duration > 40)
					{
						duration = 50 / duration * duration;
					}
					else
					{
						duration = 40 / duration * duration;
					}
					if (duration <= this.frame_)
					{
						bodyFrame = 0;
					}
					// Body type 18 goes back to the standing body 1 three ticks after its play
					// time ends.
					if (bodyType == 18 && duration + 3 <= this.frame_)
					{
						bodyType = 1;
						bodyFrame = 0;
					}
				}
				// In mode 2 (result), the body is a still pose by animation type. A big bonus or a
				// level-up uses body 3, switching between two frames. A training that costs
				// nothing, needs no research and has a value2_ of 0 or less uses body 4 instead.
				if (this.mode_ == 2)
				{
					data.TrainingData training = null;
					if (this.type_ == TYPE_TRAINING)
					{
						training = this.apdat_.trainingData_[this.list1_[this.select_]];
					}
					int animation = 0;
					if (training != null)
					{
						animation = training.animation_;
					}
					if (animation == 0)
					{
						bodyType = 17;
					}
					else if (animation == 1)
					{
						bodyType = 1;
					}
					else if (animation == 2)
					{
						bodyType = 20;
					}
					else if (animation == 3)
					{
						bodyType = 19;
					}
					bodyFrame = 0;
					if (this.trainingBigBonus_ || this.type_ == TYPE_LEVELUP)
					{
						bodyType = 3;
						bodyFrame = (1 + this.apdat_.GetBodyFrame(bodyType, this.frame_ - 4)) % 2;
					}
					if (training != null && this.value2_ <= 0 && training.cost_ >= 0 && training.researchData_ <= 0)
					{
						bodyType = 4;
						bodyFrame = (0 + this.apdat_.GetBodyFrame(bodyType, this.frame_ - 4)) % 2;
					}
				}
				int charaX = textX;
				int charaY = y + 64 + 5;
				this.apdat_.resRoom_.DrawSeb(g, (float)(box[MyFormBase.WNDRET_BOX_LEFT] + 10), (float)y, 11, 0);
				// The car is drawn unless the result pose is body 4. Its height steps up from 1 to
				// 2 at tick 31 and to 3 at tick 36, and stays at 3 in mode 2.
				if (drivesCar && bodyType != 4)
				{
					int carHeight = 1;
					if (this.frame_ >= 36)
					{
						carHeight = 3;
					}
					else if (this.frame_ >= 31)
					{
						carHeight = 2;
					}
					if (this.mode_ == 2)
					{
						carHeight = 3;
					}
					flags = 0;
					// Flag 8 is passed when the character has a nonzero useAuraType_; the same
					// rule is used for the on-foot drawing below.
					if (unit.useAuraType_ != 0)
					{
						flags = 8;
					}
					// In the car, the second frame of body 3 is drawn as body 5; every other pose
					// uses body 2.
					if (bodyType == 3 && bodyFrame == 1)
					{
						bodyType = 5;
					}
					else
					{
						bodyType = 2;
					}
					this.apdat_.DrawCar(g, charaX, charaY, this.apdat_.carData_[0], carHeight, this.apdat_.teamData_[0].color_, unit.id_, this.loopCounter_, this.apdat_.carData_[0].tireResource_, bodyType, flags);
				}
				else
				{
					data.TrainingData training = null;
					if (this.type_ == TYPE_TRAINING && this.mode_ != 0)
					{
						training = this.apdat_.trainingData_[this.list1_[this.select_]];
					}
					flags = 0;
					if (unit.useAuraType_ != 0)
					{
						flags = 8;
					}
					// For animation type 1 outside body 18, the character is drawn offset by (+6,
					// -3) above sprite 27. charaX and charaY then move by the same offset so the
					// speech bubble follows the character.
					if (training != null && training.animation_ == 1 && bodyType != 18)
					{
						this.apdat_.DrawHuman(g, charaX + 6, charaY - 3, bodyType, bodyFrame, unit.id_, flags, -1, this.apdat_.teamData_[0].color_);
						this.apdat_.DrawHuman(g, charaX, charaY, 27, 0, unit.id_, 0, -1, this.apdat_.teamData_[0].color_);
						charaX += 6;
						charaY -= 3;
					}
					else
					{
						this.apdat_.DrawHuman(g, charaX, charaY, bodyType, bodyFrame, unit.id_, flags, -1, this.apdat_.teamData_[0].color_);
					}
				}
				// The stamina gauge shows in list mode and for the first 40 ticks of a run. During
				// a run it eases from the current stamina down by the training's cost over 30
				// ticks, and is scaled in thousandths of status_[12].
				if (this.type_ == TYPE_TRAINING && (this.mode_ == 0 || (this.mode_ == 1 && this.frame_ < 40)))
				{
					int gaugeY = y + 64 + 5 - 50;
					int stamina = unit.stamina_;
					if (this.mode_ == 1)
					{
						data.TrainingData training = this.apdat_.trainingData_[this.list1_[this.select_]];
						stamina = Graph.Easing(unit.stamina_, unit.stamina_ - training.stamina_, 30, this.frame_, 0);
					}
					this.apdat_.resRoom_.DrawSeb(g, (float)(box[MyFormBase.WNDRET_BOX_LEFT] + 10 + 24 - 12), (float)gaugeY, 6, 2);
					this.apdat_.DrawSeb(g, box[MyFormBase.WNDRET_BOX_LEFT] + 10 + 24 - 12, gaugeY, this.apdat_.resRoom_.seb[6], this.apdat_.resRoom_.img, 3, stamina * 1000 / unit.status_[12], 1000);
				}
				// A speech bubble shows for the first 30 ticks of a run for characters with no
				// aura type, and another one shows on a big-bonus result.
				if (this.mode_ == 1 && unit.useAuraType_ == 0 && this.frame_ < 30)
				{
					this.apdat_.DrawFukidashi(g, charaX, charaY - 35, 22, this.frame_);
				}
				if (this.mode_ == 2 && this.trainingBigBonus_)
				{
					this.apdat_.DrawFukidashi(g, charaX, charaY - 35, 0, this.frame_);
				}
				textX = box[MyFormBase.WNDRET_BOX_LEFT] + 65;
				if (this.mode_ == 0 && this.type_ == TYPE_TRAINING)
				{
					y++;
					// The list page begins at the multiple of five at or below select_. For
					// example, select_ 7 lists entries 5 to 9, ending early at the end of list1_.
					int first = this.select_ / 5 * 5;
					for (int i = first; i < first + 5; i++)
					{
						if (i >= this.list1_.Length)
						{
							break;
						}
						data.TrainingData training = null;
						// A list1_ entry of -1 is an empty row: it gets a touch area without the
						// option and draws no text.
						if (this.list1_[i] != -1)
						{
							training = this.apdat_.trainingData_[this.list1_[i]];
						}
						if (this.select_ == i)
						{
							g.SetColor(Graphics.GetColorOfRGB(255, 153, 0));
							g.FillRect((float)(textX - 1), (float)(y - 2), (float)(box[MyFormBase.WNDRET_BOX_RIGHT] - 10 - textX + 1), 16f);
						}
						surface.GameView.AddTouch(g, 11, textX - 1, y - 2, box[MyFormBase.WNDRET_BOX_RIGHT] - 10 - textX + 1, 16, TOUCH_MASK_USER | i, (training != null) ? TouchOption.Create(16) : null);
						if (training != null)
						{
							// A training is greyed out when its positive cost is more than
							// save_.lngs[0] or when the driver's stamina is below its stamina
							// cost.
							bool disabled = (0 < training.cost_ && this.apdat_.save_.lngs[0] < training.cost_) || unit.stamina_ < training.stamina_;
							g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
							if (disabled)
							{
								g.SetColor(Graphics.GetColorOfRGB(128, 128, 128));
							}
							g.DrawString(training.name_, (float)textX, (float)y);
							// A negative cost pays the team, so it is drawn as a plus amount with
							// the sign flipped, in blue unless greyed out.
							if (training.cost_ < 0)
							{
								if (!disabled)
								{
									g.SetColor(Graphics.GetColorOfRGB(0, 0, 255));
								}
								g.DrawString("+" + MyFormBase.YEN("万", (long)(-(long)training.cost_)), (float)(box[MyFormBase.WNDRET_BOX_RIGHT] - 10), (float)y, 4);
							}
							else
							{
								g.DrawString(MyFormBase.YEN("万", (long)training.cost_), (float)(box[MyFormBase.WNDRET_BOX_RIGHT] - 10), (float)y, 4);
							}
						}
						if (this.select_ == i)
						{
							this.apdat_.resCom_.seb[0].Draw(g, (float)(box[MyFormBase.WNDRET_BOX_RIGHT] - 5), (float)(y + 6), this.apdat_.resCom_.img, -1);
						}
						y += 16;
					}
				}
				else if (this.mode_ == 1)
				{
					// The status text is centred in the space between the character column and the
					// right padding. The progress bar fills over the first 30 ticks and hides at
					// tick 40.
					int centerX = textX + (box[MyFormBase.WNDRET_BOX_RIGHT] - 10 - textX) / 2;
					string label = string.Empty;
					if (this.type_ == TYPE_TRAINING)
					{
						label = MyFormBase.LT("<0>中", this.apdat_.trainingData_[this.list1_[this.select_]].name_);
					}
					else
					{
						label = "レベルアップ中";
					}
					g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
					g.DrawString(label, (float)centerX, (float)(y + 20), 2);
					if (this.frame_ < 40)
					{
						this.apdat_.resRoom_.DrawSeb(g, (float)(centerX - 40), (float)(y + 50), 6, 0);
						this.apdat_.DrawSeb(g, centerX - 40, y + 50, this.apdat_.resRoom_.seb[6], this.apdat_.resRoom_.img, 1, this.frame_ * 1000 / 30, 1000);
					}
				}
				else if (this.mode_ == 2)
				{
					int centerX = textX + (box[MyFormBase.WNDRET_BOX_RIGHT] - 10 - textX) / 2;
					if (this.type_ == TYPE_TRAINING)
					{
						g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
						g.DrawString(MyFormBase.LT("<0>中", this.apdat_.trainingData_[this.list1_[this.select_]].name_), (float)centerX, (float)(y + 20), 2);
					}
					else if (this.type_ == TYPE_LEVELUP)
					{
						// Level-up results show the in-progress text before tick 40. From tick 52
						// they show the new level (level_ + 1) and the salary change from cost_ to
						// value3_; nothing shows between 40 and 51.
						if (this.frame_ < 40)
						{
							g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
							g.DrawString("レベルアップ中", (float)centerX, (float)(y + 20), 2);
							g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
							g.DrawString("完了", (float)centerX, (float)(y + 50), 2);
						}
						else if (this.frame_ >= 52)
						{
							int lineY = y + 20 + 6;
							g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
							g.DrawString2(MyFormBase.LT("ﾚﾍﾞﾙが Lv.<0>にｱｯﾌﾟ!!", (long)(unit.level_ + 1)), (float)centerX, (float)lineY, 2);
							g.DrawString2(MyFormBase.LT("月給 <0> → <1>", MyFormBase.YEN("万", (long)unit.cost_) + "\t" + MyFormBase.YEN("万", (long)this.value3_)), centerX, (float)(lineY + 18 + ((!MyFormBase.En()) ? 0 : 5)), 2);
						}
						// Sprite 56 rises 20 pixels above the character over 10 ticks, by the
						// easing call with 50 as its last argument.
						this.apdat_.resCom_.DrawSeb(g, (float)charaX, (float)(charaY - 30 - Graph.Easing(0, 20, 10, this.frame_, 50)), 56);
					}
					// The touch registered in mode 2 lets the result screen be tapped away.
					surface.GameView.AddTouch(4);
				}
				if (this.type_ == TYPE_TRAINING)
				{
					// The result line appears in mode 2, or from tick 43 of a run. During the run
					// it slides up from 12 pixels below into the 12-pixel clip strip as frame_ -
					// 46 moves toward its cap of 12.
					if (this.mode_ == 2 || (this.mode_ == 1 && this.frame_ >= 43))
					{
						data.TrainingData training = this.apdat_.trainingData_[this.list1_[this.select_]];
						int resultY = y + 50;
						if (this.mode_ == 1)
						{
							int elapsed = this.frame_ - 46;
							resultY = resultY + 12 - AppData.ClampMax(elapsed, 12);
						}
						g.SetClip(0f, (float)(y + 50), 240f, 12f);
						int centerX = textX + (box[MyFormBase.WNDRET_BOX_RIGHT] - 10 - textX) / 2;
						// A training that pays shows the reward in value3_. Otherwise the order is
						// big bonus first, then the zero-cost, no-research case with value2_ of 0
						// or less, which matches the body-4 pose above, then plain completion.
						if (training.cost_ < 0)
						{
							g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
							g.DrawString(MyFormBase.LT("報酬 <0>", MyFormBase.YEN("万円", (long)this.value3_)), (float)centerX, (float)resultY, 2);
						}
						else if (this.trainingBigBonus_)
						{
							g.SetColor(Graphics.GetColorOfRGB(0, 0, 255));
							g.DrawString("大成功!!", (float)centerX, (float)resultY, 2);
						}
						else if (this.value2_ <= 0 && training.cost_ >= 0 && training.researchData_ <= 0)
						{
							g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
							g.DrawString("失敗…", (float)centerX, (float)resultY, 2);
						}
						else
						{
							g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
							g.DrawString("完了", (float)centerX, (float)resultY, 2);
						}
						g.ClearClip();
					}
				}
				// The status grid is anchored to the outer window bottom, two rows of three.
				// Level-up starts at index 3, so only the second row is drawn.
				y = box[MyFormBase.WNDRET_BOTTOM] - 32 - 1;
				int start = 0;
				if (this.type_ == TYPE_LEVELUP)
				{
					start = 3;
				}
				for (int j = start; j < 6; j++)
				{
					int statusId = data.TrainingData.TRAINING_TO_STATUS[j];
					// j % 3 picks one of three columns across the box and j / 3 picks a 16-pixel
					// row. TRAINING_TO_STATUS maps each slot to a character status index.
					int[] evenlyDivisionArea = this.apdat_.GetEvenlyDivisionArea(box[MyFormBase.WNDRET_BOX_LEFT] + 2, box[MyFormBase.WNDRET_BOX_RIGHT], 5, j % 3, 3);
					int rowY = y + j / 3 * 16;
					g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
					Font font = g.GetFont(null);
					int size = font.GetSize();
					int labelOffsetY = 0;
					int valueOffsetX = 0;
					if (MyFormBase.En())
					{
						valueOffsetX = 4;
						labelOffsetY = 2;
						Lib.SetFontSize(g, font, 10);
					}
					g.DrawString(data.Character.STATUSNAME[statusId], (float)evenlyDivisionArea[0], (float)(rowY + labelOffsetY));
					Lib.SetFontSize(g, font, size);
					// In list mode each value is shown with an up or down arrow when the selected
					// training's effect_ for that slot is positive or negative.
					if (this.mode_ == 0 && this.type_ == TYPE_TRAINING)
					{
						g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
						this.apdat_.DrawNumImage(g, 60, (long)unit.status_[statusId], evenlyDivisionArea[1] - 10 + valueOffsetX, rowY + 2, 0, 4);
						if (this.list1_[this.select_] != -1)
						{
							data.TrainingData training = this.apdat_.trainingData_[this.list1_[this.select_]];
							int effect = training.effect_[j][0];
							if (effect > 0)
							{
								this.apdat_.resCom_.DrawSeb(g, (float)(evenlyDivisionArea[1] - 8 + valueOffsetX), (float)(rowY + 1), 24, 11);
							}
							else if (effect < 0)
							{
								this.apdat_.resCom_.DrawSeb(g, (float)(evenlyDivisionArea[1] - 8 + valueOffsetX), (float)(rowY + 1), 25, 11);
							}
						}
					}
					else if (this.mode_ == 2)
					{
						// In mode 2, list2_ holds the change for each status index, and the
						// timeline starts 13 ticks into the result. The signed change blinks
						// during elapsed 0 to 9 and 21 to 39.
						int diff = this.list2_[statusId];
						int elapsed = this.frame_ - 13;
						if (elapsed >= 0)
						{
							if (elapsed < 10 || (20 < elapsed && elapsed < 40))
							{
								if (diff < 0)
								{
									g.SetColor(Graphics.GetColorOfRGB(255, 0, 0));
									g.DrawString(JString.ValueOf(diff), (float)(evenlyDivisionArea[1] - 10), (float)rowY, 4);
								}
								else if (diff > 0)
								{
									g.SetColor(Graphics.GetColorOfRGB(0, 0, 255));
									g.DrawString("+" + diff, (float)(evenlyDivisionArea[1] - 10), (float)rowY, 4);
								}
							}
							// An unchanged status reappears after elapsed 39. A changed one
							// scrolls its new total up 12 pixels over 12 ticks from elapsed 45,
							// inside a clip that is popped afterwards. A rise uses number image 62
							// and a drop uses 25.
							if (diff == 0)
							{
								if (39 < elapsed)
								{
									this.apdat_.DrawNumImage(g, 60, (long)(unit.status_[statusId] + diff), evenlyDivisionArea[1] - 10 + valueOffsetX, rowY + 2, 0, 4);
								}
							}
							else if (44 < elapsed)
							{
								g.ClipRect(0f, (float)rowY, 240f, 12f, true);
								g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
								bodyType = 60;
								if (diff > 0)
								{
									bodyType = 62;
								}
								else if (diff < 0)
								{
									bodyType = 25;
								}
								this.apdat_.DrawNumImage(g, bodyType, (long)(unit.status_[statusId] + diff), evenlyDivisionArea[1] - 10 + valueOffsetX, rowY + 2 + Graph.Easing(12, 0, 12, elapsed - 44, 0), 0, 4);
								g.PopClip();
							}
						}
					}
				}
				y += 16;
				// After tick 69 the prompt sprite blinks in 12-tick phases counted from tick 56.
				// For example, ticks 70 to 79 are hidden and 80 to 91 are shown.
				if (this.mode_ == 2 && 69 < this.frame_)
				{
					int blink = this.frame_ - 56;
					if (blink / 12 % 2 == 0)
					{
						this.apdat_.resCom_.DrawSeb(g, (float)(box[MyFormBase.WNDRET_RIGHT] - 12), (float)(box[MyFormBase.WNDRET_BOTTOM] - 8), 5, 2);
					}
				}
			}
			else if (this.type_ == TYPE_TUNE_PARTS)
			{
				// Parts tuning pages through list1_, one part per page, and shows a single gauge
				// row with the part's stats below it.
				int[] box = this.DrawWindow(g, 218, 134, "パーツの改良", 8, 24, 21, 80, MyFormBase.WNDFLAG_BOX, this.page_, this.list1_.Length);
				int left = box[MyFormBase.WNDRET_BOX_LEFT] + 10;
				int y = this.GetBoxHeaderY(box[MyFormBase.WNDRET_BOX_TOP]);
				y = this.GetBoxHeaderY(box[MyFormBase.WNDRET_BOX_TOP]);
				data.PartsData partsData = this.apdat_.partsData_[this.list1_[this.page_]];
				this.apdat_.resCom_.DrawSeb(g, (float)box[MyFormBase.WNDRET_BOX_LEFT], (float)(y - 2), 8, partsData.GetTypeIcon());
				g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
				this.apdat_.resCom_.DrawSeb(g, (float)(box[MyFormBase.WNDRET_BOX_LEFT] + 20), (float)y, 34, partsData.rank_);
				g.DrawString(partsData.GetName(), (float)(box[MyFormBase.WNDRET_BOX_LEFT] + 38), (float)y);
				g.DrawString("研究ﾃﾞｰﾀ", (float)(box[MyFormBase.WNDRET_BOX_RIGHT] - 10), (float)y, 4);
				y = box[MyFormBase.WNDRET_BOX_TOP] + 13;
				int lineLeft = box[MyFormBase.WNDRET_BOX_LEFT] + 10;
				int gaugeLeft = box[MyFormBase.WNDRET_BOX_LEFT] + 60;
				int gaugeRight = box[MyFormBase.WNDRET_BOX_RIGHT] - 40;
				int lineRight = box[MyFormBase.WNDRET_BOX_RIGHT] - 10;
				int rowY = y;
				g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
				g.DrawString("性能", (float)(lineLeft + (gaugeLeft - lineLeft) / 2 + 1), (float)rowY, 2);
				// The gauge shows tuneCount_ out of tuneMax_, with no highlight because there is
				// only one row.
				if (partsData != null)
				{
					this.DrawTuneGauge(g, gaugeLeft + 4, gaugeRight - 2, rowY, partsData.tuneCount_, partsData.tuneMax_, false);
				}
				int tuneResearch = partsData.GetTuneResearch();
				g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
				// A tuning research cost of -1 draws sprite 58 in place of a number. Otherwise the
				// value uses image 63 when it is greater than save_.ints[22], the same rule as in
				// the laboratory.
				if (tuneResearch == -1)
				{
					this.apdat_.resCom_.DrawSeb(g, (float)(lineRight - 5 - 23), (float)(rowY + 2), 58);
				}
				else
				{
					int numImage = 44;
					if (tuneResearch > 0 && this.apdat_.save_.ints[22] < tuneResearch)
					{
						numImage = 63;
					}
					this.apdat_.DrawNumImage(g, numImage, (long)tuneResearch, lineRight - 5, rowY, 0, 4);
				}
				g.SetColor(Graphics.GetColorOfRGB(200, 200, 200));
				// Two horizontal lines and four vertical lines draw the grid of the single row,
				// split into label, gauge and research columns.
				for (int k = 0; k < 2; k++)
				{
					rowY = y + 16 * k - 3;
					g.DrawLine((float)(box[MyFormBase.WNDRET_BOX_LEFT] + 10), (float)rowY, (float)(box[MyFormBase.WNDRET_BOX_RIGHT] - 10), (float)rowY, 1f);
				}
				g.DrawLine((float)lineLeft, (float)(y - 3), (float)lineLeft, (float)(y + 16 - 3), 1f);
				g.DrawLine((float)gaugeLeft, (float)(y - 3), (float)gaugeLeft, (float)(y + 16 - 3), 1f);
				g.DrawLine((float)gaugeRight, (float)(y - 3), (float)gaugeRight, (float)(y + 16 - 3), 1f);
				g.DrawLine((float)lineRight, (float)(y - 3), (float)lineRight, (float)(y + 16 - 3), 1f);
				y = box[MyFormBase.WNDRET_BOX_BOTTOM] - 20 - 17;
				g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
				if (partsData != null)
				{
					int[] performance = partsData.GetPerformance(true);
					Vector vector = new Vector();
					for (int l = 0; l < performance.Length; l++)
					{
						if (performance[l] != 0)
						{
							if (data.PartsData.PERPARAMS[l][1] != 0)
							{
								if (performance[l] != 0)
								{
									vector.AddElement(new JInteger(l));
								}
							}
						}
					}
					// The same column rules as the laboratory preview apply, except that there is
					// no part-type cell, so every entry is a parameter.
					int columns = 0;
					if (vector.Size() == 1)
					{
						columns = 1;
					}
					else if (vector.Size() == 2)
					{
						columns = 2;
					}
					else if (vector.Size() == 3)
					{
						columns = 3;
					}
					else if (vector.Size() == 4)
					{
						columns = 2;
					}
					else
					{
						columns = 3;
					}
					for (int m = 0; m < vector.Size(); m++)
					{
						int[] evenlyDivisionArea = this.apdat_.GetEvenlyDivisionArea(box[MyFormBase.WNDRET_BOX_LEFT] + 10, box[MyFormBase.WNDRET_BOX_RIGHT] - 10, 10, m % columns, columns);
						int param = ((JInteger)vector.ElementAt(m)).IntValue();
						rowY = y + m / columns * 17;
						// With five or more entries, the entry in the last column of the first row
						// moves down one row. For example, with 5 entries, index 2 is drawn at row
						// 1 in column 2, beside indexes 3 and 4.
						if (m == columns - 1 && vector.Size() >= 5)
						{
							rowY += 17;
						}
						string paramName = data.PartsData.PERNAMES[param];
						int value = performance[param];
						g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
						Font font = g.GetFont(null);
						int size = font.GetSize();
						int offsetY = 0;
						if (MyFormBase.En() && data.PartsData.IsRoadType(paramName))
						{
							Lib.SetFontSize(g, font, 10);
							offsetY = 2;
						}
						g.DrawString(paramName, (float)evenlyDivisionArea[0], (float)(rowY + offsetY));
						int width = g.GetFont(null).StringWidth(paramName) + StringEx.Length(JString.ValueOf(value)) * 6;
						if (value > 0)
						{
							width += 6;
						}
						if (width > evenlyDivisionArea[1] - evenlyDivisionArea[0])
						{
							evenlyDivisionArea[1] = evenlyDivisionArea[0] + width;
						}
						Lib.SetFontSize(g, font, size);
						g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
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
						g.DrawString(JString.ValueOf(value), (float)evenlyDivisionArea[1], (float)rowY, 4);
					}
					// The explanation uses the second row, so it only shows when the entries fit
					// on one row.
					if (StringEx.Length(partsData.explain_) > 0 && vector.Size() <= 3)
					{
						g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
						g.DrawString2(partsData.explain_, 120f, (float)(y + 17), 2);
					}
				}
				y = this.GetBoxFooterY(box[MyFormBase.WNDRET_BOX_BOTTOM]);
				// The footer checks in order: a group already tuning this part, then remaining
				// tuning steps (the start command), then a part that can't be tuned (tuneMax_ of 0
				// or less), and last a fully tuned part.
				if (this.apdat_.GetTunePartsGroup(partsData.id_) != -1)
				{
					g.SetColor(Graphics.GetColorOfRGB(200, 0, 0));
					g.DrawString("他のｸﾞﾙｰﾌﾟが改良を実行中です", 120f, (float)y, 2);
				}
				else if (partsData.tuneCount_ < partsData.tuneMax_)
				{
					g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
					this.DrawCommand(g, "改良スタート", 120, y, 2, true, 10, true, AppData.GetTouchCommandClick());
				}
				else if (partsData.tuneMax_ <= 0)
				{
					g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
					g.DrawString("このパーツは改良出来ません", 120f, (float)y, 2);
				}
				else
				{
					g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
					g.DrawString("このパーツは最大まで改良済み", 120f, (float)y, 2);
				}
			}
			else if (this.type_ == TYPE_TUNE_MACHINE)
			{
				// Car tuning pages through list1_ and shows four tunable stats. select_ picks the
				// row, and that row's gauge, arrow and footer state are highlighted.
				int[] box = this.DrawWindow(g, 218, 186, "車種の改良", 8, 24, 21, 80, MyFormBase.WNDFLAG_BOX, this.page_, this.list1_.Length);
				int left = box[MyFormBase.WNDRET_BOX_LEFT] + 10;
				int y = this.GetBoxHeaderY(box[MyFormBase.WNDRET_BOX_TOP]);
				y = this.GetBoxHeaderY(box[MyFormBase.WNDRET_BOX_TOP]);
				data.CarData carData = this.apdat_.carData_[this.list1_[this.page_]];
				this.apdat_.resCom_.DrawSeb(g, (float)box[MyFormBase.WNDRET_BOX_LEFT], (float)(y - 2), 8, 31);
				g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
				this.apdat_.resCom_.DrawSeb(g, (float)(box[MyFormBase.WNDRET_BOX_LEFT] + 20), (float)y, 34, carData.rank_);
				g.DrawString(carData.GetName(), (float)(box[MyFormBase.WNDRET_BOX_LEFT] + 38), (float)y);
				g.DrawString("研究ﾃﾞｰﾀ", (float)(box[MyFormBase.WNDRET_BOX_RIGHT] - 10), (float)y, 4);
				y = box[MyFormBase.WNDRET_BOX_TOP] + 13;
				int lineLeft = box[MyFormBase.WNDRET_BOX_LEFT] + 10;
				int gaugeLeft = box[MyFormBase.WNDRET_BOX_LEFT] + 60;
				int gaugeRight = box[MyFormBase.WNDRET_BOX_RIGHT] - 40;
				int lineRight = box[MyFormBase.WNDRET_BOX_RIGHT] - 10;
				// Each row maps n through TUNESTATUS to a status index for the label. The gauge
				// uses tuneCount_[n] against a tuneMax_ shared by all rows, and the touch id is
				// TOUCH_MASK_USER | n.
				for (int n = 0; n < 4; n++)
				{
					int rowY = y + 16 * n;
					int status = data.CarData.TUNESTATUS[n];
					if (this.select_ == n)
					{
						g.SetColor(AppData.COLOR_SELECT_BG);
						g.FillRect((float)(box[MyFormBase.WNDRET_BOX_LEFT] + 10), (float)(rowY - 3), 51f, 16f);
					}
					surface.GameView.AddTouch(g, 3, box[MyFormBase.WNDRET_BOX_LEFT] + 10, rowY - 3, box[MyFormBase.WNDRET_BOX_RIGHT] - 20, 16, TOUCH_MASK_USER | n);
					g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
					g.DrawString(data.CarData.STATUSNAME2[status], (float)(lineLeft + (gaugeLeft - lineLeft) / 2 + 1), (float)rowY, 2);
					this.DrawTuneGauge(g, gaugeLeft + 4, gaugeRight - 2, rowY, carData.tuneCount_[n], carData.tuneMax_, n == this.select_);
					int tuneResearch = carData.GetTuneResearch(n);
					g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
					if (tuneResearch == -1)
					{
						this.apdat_.resCom_.DrawSeb(g, (float)(lineRight - 5 - 23), (float)(rowY + 2), 58);
					}
					else
					{
						int numImage = 44;
						if (tuneResearch > 0 && this.apdat_.save_.ints[22] < tuneResearch)
						{
							numImage = 63;
						}
						this.apdat_.DrawNumImage(g, numImage, (long)tuneResearch, lineRight - 5, rowY, 0, 4);
					}
				}
				g.SetColor(Graphics.GetColorOfRGB(200, 200, 200));
				// Five horizontal lines and four vertical lines, each 64 pixels tall, frame the
				// four 16-pixel rows.
				for (int k = 0; k < 5; k++)
				{
					int lineY = y + 16 * k - 3;
					g.DrawLine((float)(box[MyFormBase.WNDRET_BOX_LEFT] + 10), (float)lineY, (float)(box[MyFormBase.WNDRET_BOX_RIGHT] - 10), (float)lineY, 1f);
				}
				g.DrawLine((float)lineLeft, (float)(y - 3), (float)lineLeft, (float)(y + 64 - 3), 1f);
				g.DrawLine((float)gaugeLeft, (float)(y - 3), (float)gaugeLeft, (float)(y + 64 - 3), 1f);
				g.DrawLine((float)gaugeRight, (float)(y - 3), (float)gaugeRight, (float)(y + 64 - 3), 1f);
				g.DrawLine((float)lineRight, (float)(y - 3), (float)lineRight, (float)(y + 64 - 3), 1f);
				this.apdat_.resCom_.seb[1].Draw(g, (float)(lineLeft - 6), (float)(y + 16 * this.select_ + 6), this.apdat_.resCom_.img, -1);
				y = box[MyFormBase.WNDRET_BOX_BOTTOM] - 22 - 17;
				// The current stat values are laid out two per row to the right of the car sprite.
				// In English the value moves 8 pixels right, and the selected stat gets the arrow
				// sprite beside its value.
				for (int m = 0; m < 4; m++)
				{
					int[] evenlyDivisionArea = this.apdat_.GetEvenlyDivisionArea(box[MyFormBase.WNDRET_BOX_LEFT] + 60, box[MyFormBase.WNDRET_BOX_RIGHT] - 10, 10, m % 2, 2);
					int rowY = y + m / 2 * 17;
					int status = data.CarData.TUNESTATUS[m];
					g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
					g.DrawString(data.CarData.STATUSNAME2[status], (float)evenlyDivisionArea[0], (float)rowY);
					int offsetX = 0;
					if (MyFormBase.En())
					{
						offsetX = 8;
					}
					g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
					g.DrawString(JString.ValueOf(carData.status_[status]), (float)(evenlyDivisionArea[1] - 12 + offsetX), (float)rowY, 4);
					if (m == this.select_)
					{
						this.apdat_.resCom_.DrawSeb(g, (float)(evenlyDivisionArea[1] - 12 + 2 + offsetX), (float)(rowY + 1), 24, 11);
					}
				}
				this.apdat_.DrawCar(g, box[MyFormBase.WNDRET_BOX_LEFT] + 28, box[MyFormBase.WNDRET_BOX_BOTTOM] - 18, carData, 4, this.apdat_.teamData_[0].color_, -1, 0);
				y = this.GetBoxFooterY(box[MyFormBase.WNDRET_BOX_BOTTOM]);
				// The same footer order applies as for parts, but it is judged on the selected
				// row's tuneCount_. When the row is fully tuned, the message names that row's
				// stat.
				if (this.apdat_.GetTuneCarGroup(carData.id_) != -1)
				{
					g.SetColor(Graphics.GetColorOfRGB(200, 0, 0));
					g.DrawString("他のｸﾞﾙｰﾌﾟが改良を実行中です", 120f, (float)y, 2);
				}
				else if (carData.tuneCount_[this.select_] < carData.tuneMax_)
				{
					g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
					g.DrawString("タッチで改良を始めます", 120f, (float)y, 2);
				}
				else if (carData.tuneMax_ == 0)
				{
					g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
					g.DrawString("この車種は改良出来ません", 120f, (float)y, 2);
				}
				else
				{
					g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
					g.DrawString(MyFormBase.LT("<0>は最大まで改良済み", MyFormBase.LT(data.CarData.STATUSNAME2[data.CarData.TUNESTATUS[this.select_]])), 120f, (float)y, 2);
				}
			}
		}
	}
}
