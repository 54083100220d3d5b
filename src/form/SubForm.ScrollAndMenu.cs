/*
 * Handles the list and menu side of SubForm, plus the per-frame logic of several result and report
 * screens. ScrollControl moves a selection with the up and down keys, and ScrollUpdate moves
 * scrollValue_ so that the selection stays inside the visible window. AddMenu builds the menus_
 * rows that DrawMenu paints and FrameMenu reads each frame. FrameMenu grows the popup through
 * frame_, moves select_, and either returns the chosen row or pops the form.
 * UpdateReportsAndResults branches on type_ and uses the shared fields select_, frame_, page_,
 * value1_, list1_ and qlist1_ as step counters. It returns the result of Pop or Push when the form
 * closes or opens a dialog, and true otherwise.
 */
using java.lang;
using kairo.unity;
using kairo.unity.form;
using kairo.unity.io;
using kairo.unity.ui;
using kairo.unity.surface;
using kairo.unity.util;
using data;
using game;
using main;

namespace form
{
    public partial class SubForm : MyFormBase
    {
        /// <summary>
        /// Applies the up and down key handling to the form's own select_ field and writes the
        /// wrapped result back into it.
        /// </summary>
        void ScrollControl(int num, int showMax)
        {
            select_ = ScrollControl(num, showMax, select_);
        }

        /// <summary>
        /// Moves value one step with wrap-around on a repeated up or down key, then keeps the
        /// scroll window around it. With num 5 and value 0, up gives 4 and down gives 1. An empty
        /// list (num of 0 or less) returns 0 without reading any key or touching scrollValue_.
        /// </summary>
        int ScrollControl(int num, int showMax, int value)
        {
            if (num <= 0) return 0;
            if (canvas_.CheckKeyRepeat(KEYBIT_UP))
            {
                // Adding num before the modulo keeps the result non-negative, because the C# %
                // operator keeps the sign of the left operand. For num 5, (0 - 1 + 5) % 5 is 4,
                // while a plain (0 - 1) % 5 would be -1.
                value = (value - 1 + num) % num;
            }
            else if (canvas_.CheckKeyRepeat(KEYBIT_DOWN))
            {
                value = (value + 1) % num;
            }
            // Runs even when no key was pressed, so a value that other code set directly is still
            // brought into view.
            ScrollUpdate(num, showMax, value);
            return value;
        }

        public void ScrollUpdate(int num, int showMax)
        {
            ScrollUpdate(num, showMax, select_);
        }

        /// <summary>
        /// Sets scrollValue_, the first visible row, so that value lies in the range scrollValue_
        /// to scrollValue_ + showMax - 1. With showMax 4, scrollValue_ 0 and value 5, the window
        /// becomes rows 2 to 5. After a wrap from the last row to row 0, the second check snaps the
        /// window back to 0.
        /// </summary>
        public void ScrollUpdate(int num, int showMax, int value)
        {
            // An empty list leaves scrollValue_ as it was.
            if (num <= 0) return;
            if (value >= scrollValue_ + showMax)
            {
                scrollValue_ = value - (showMax - 1);
            }
            // Reached when the selection moves above the window, including a wrap from the bottom
            // to the top, so the window's top jumps to the selected row.
            if (value < scrollValue_)
            {
                scrollValue_ = value;
            }
            while (scrollValue_ > 0 && num < scrollValue_ + showMax) scrollValue_--;
        }

        /// <summary>
        /// Registers a touch strip 3 pixels wide just to the right of the box, tied to
        /// KEYBIT_RIGHT. The TouchOption carries num, showMax and selectValueType. For
        /// TYPE_GROUPINFO the strip is resized by scroll position: at the top it is 30 pixels
        /// taller, and once scrolled it starts 15 pixels higher and is 15 pixels taller.
        /// </summary>
        void DrawScroll(Graphics g, int[] wnd, int num, int showMax, int expand, int selectValueType)
        {
            // aj shifts the strip's top edge and ak adds to its height. Both stay 0 for every type
            // except TYPE_GROUPINFO.
            int aj = 0;
            int ak = 0;

            if (type_ == TYPE_GROUPINFO)
            {
                if (scrollValue_ == 0)
                {
                    aj = 0;
                    ak = 30;
                }
                else
                {
                    aj = -15;
                    ak = 15;
                }
            }
            surface.GameView.AddTouch(g, 12, wnd[MyFormBase.WNDRET_BOX_RIGHT] + 2, wnd[MyFormBase.WNDRET_BOX_TOP] + 1 + aj, 3, wnd[MyFormBase.WNDRET_BOX_BOTTOM] - wnd[MyFormBase.WNDRET_BOX_TOP] - 2 + expand + ak, KEYBIT_RIGHT, TouchOption.Create(num, showMax, selectValueType));
        }

        /// <summary>
        /// Registers the same touch strip as the other overload, with no group-info adjustment of
        /// its top edge or height.
        /// </summary>
        void DrawScroll(Graphics g, int[] wnd, int num, int showMax, int expand, int value, int selectValueType)
        {
            surface.GameView.AddTouch(g, 12, wnd[MyFormBase.WNDRET_BOX_RIGHT] + 2, wnd[MyFormBase.WNDRET_BOX_TOP] + 1, 3, wnd[MyFormBase.WNDRET_BOX_BOTTOM] - wnd[MyFormBase.WNDRET_BOX_TOP] - 2 + expand, KEYBIT_RIGHT, TouchOption.Create(num, showMax, selectValueType));
        }

        void DrawHorizontalScroll(Graphics g, int[] wnd, int y, int num, int showMax)
        {
            // The bar runs from 3 pixels inside the left edge to 3 pixels inside the right edge,
            // so its width is right minus left minus 6. It receives scrollValue_ as the position
            // and num - 1 as the highest index.
            apdat_.DrawHorizontallScroll(g, wnd[MyFormBase.WNDRET_BOX_LEFT] + 3, y, wnd[MyFormBase.WNDRET_BOX_RIGHT] - 3 - (wnd[MyFormBase.WNDRET_BOX_LEFT] + 3), 3, scrollValue_, num - 1, showMax);
        }

        /// <summary>
        /// Appends a {menuId, state} row by copying menus_ into a new array one element longer, and
        /// creates an empty menus_ first if there is none. The order of calls fixes each row's
        /// index, which DrawMenu and FrameMenu use as select_ and as the touch id. A state of 0
        /// draws the row grey.
        /// </summary>
        void AddMenu(int menuId, int state)
        {
            if (menus_ == null)
            {
                menus_ = new int[0][];
            }
            int[][] menus = new int[menus_.Length + 1][];
            if (menus_.Length > 0) JSystem.Arraycopy(menus_, 0, menus, 0, menus_.Length);
            menus[menus.Length - 1] = new int[] { menuId, state };
            menus_ = menus;
        }

        void DrawMenu(Graphics g, int type)
        {
            DrawMenu(g, type, true);
        }

        /// <summary>
        /// Paints the popup menu one 23-pixel row per menus_ entry. type selects the width from
        /// widthSet (74, 80 or 45 pixels), so only 0 to 2 are valid. The box is scaled by frame_ /
        /// 3, so it grows from a third of its size to full size as FrameMenu raises frame_ to 3.
        /// </summary>
        void DrawMenu(Graphics g, int type, bool cursor)
        {
            int y = 23;
            // The height is one row per entry plus 3 pixels, so three rows give 23 * 3 + 3 = 72.
            int menuHeight = y * menus_.Length + (3 * 1);
            int[] widthSet = new int[] { 74, 80, 45 };
            int menuWidth = widthSet[type];

            int menuRight = 0;
            int menuBottom = 0;
            int gameWidth = view_.GetGameWidth();
            int gameHeight = view_.GetGameHeight();
            // menuRight and menuBottom are drawing offsets from the graphics origin. They stay 0
            // unless the menu would cross the game area's edge. With originX 200, width 80 and
            // game width 240, menuRight becomes 240 - 80 - 200 = -40, which moves the menu left to
            // fit.
            if (g.GetOriginX() + menuWidth > gameWidth)
            {
                menuRight = gameWidth - menuWidth - g.GetOriginX();
            }
            if (g.GetOriginY() + menuHeight > gameHeight)
            {
                menuBottom = gameHeight - menuHeight - g.GetOriginY();
            }
            g.SetColor(Graphics.GetColorOfRGB(0, 0, 0));
            // Draws three rectangles in turn: a black outline, a light grey outline one pixel
            // smaller, and a dark line of height 0 along the top. All three use the same frame_ /
            // 3 scaling. With frame_ 1 and width 74, the first rectangle is 24 pixels wide.
            g.DrawRect(menuRight, menuBottom, menuWidth * frame_ / 3, menuHeight * frame_ / 3);
            g.SetColor(Graphics.GetColorOfRGB(174, 175, 177));
            g.DrawRect(menuRight, menuBottom, ((menuWidth - 1) * frame_ / 3), ((menuHeight - 1) * frame_ / 3));
            g.SetColor(Graphics.GetColorOfRGB(77, 84, 85));
            g.DrawRect(menuRight, menuBottom, ((menuWidth - 1) * frame_ / 3), 0);
            for (int i = 0; i < menus_.Length; i++)
            {
                int[] row = menus_[i];
                // imgState goes from about 333 to 1000 as frame_ goes from 1 to 3 and is passed as
                // both scale arguments. sebNo picks frame type * 2 for a normal row and the next
                // frame for the selected row.
                int imgState = 1000 * frame_ / 3;
                int sebNo = type * 2;
                if (i == select_) sebNo++;
                apdat_.DrawSeb(g, menuRight + 1, menuBottom + 1 + y * i, apdat_.resCom_.seb[12], apdat_.resCom_.img, sebNo, imgState, imgState);
                int x = menuRight + 10;
                // Type 0 menus start their text 10 pixels further right than the other types.
                if (type == 0) x = x + 10;
                int ty = menuBottom + 5 + y * i;
                int tx = x;
                int stringy = ty + 3;
                // In the main menu, each row gets an icon frame chosen by its menu id, and ids
                // that no check matches keep frame 0. The label is centred-right with anchor 2.
                // The touch area spans the full row width plus 2 pixels of height, and is tagged
                // TOUCH_MASK_USER | i so that a tap reports the row index.
                if (type_ == TYPE_MAIN_MENU)
                {

                    int valueFrame = 0;

                    int menuId = row[0];

                    if (menuId == MENU_LAB)
                    {
                        valueFrame = 3;
                    }
                    if (menuId == MENU_INFO)
                    {
                        valueFrame = 4;
                    }
                    if (menuId == MENU_SYSTEM)
                    {
                        valueFrame = 5;
                    }
                    if (menuId == MENU_ENTRY)
                    {
                        valueFrame = 0;
                    }
                    if (menuId == MENU_MACHINE)
                    {
                        valueFrame = 2;
                    }
                    if (menuId == MENU_LAB)
                    {
                        valueFrame = 3;
                    }
                    if (menuId == MENU_TUNE)
                    {
                        valueFrame = 33;
                    }
                    if (menuId == MENU_TALENT)
                    {
                        valueFrame = 1;
                    }
                    if (menuId == MENU_OFFICE)
                    {
                        valueFrame = 4;
                    }
                    apdat_.DrawSebScale(g, x - 16 - 1, ty - 1,
                        apdat_.resCom_.seb[8], valueFrame, 18, 18);
                    tx = menuRight + menuWidth / 2 + 9;

                    // Touch kind 8 is used for main-menu rows, and kind 9 for all other menus in
                    // the else branch.
                    surface.GameView.AddTouch(g, 8, menuRight, menuBottom + y * i, menuWidth, y + 2, TOUCH_MASK_USER | i);
                }
                else
                {
                    // Save menus pull the label 4 pixels left. Other non-main menus keep it at x.
                    if (type_ == TYPE_SAVE_MENU)
                    {
                        tx = x - 4;
                    }
                    else
                    {
                        tx = x;
                    }
                    surface.GameView.AddTouch(g, 9, menuRight, menuBottom + y * i, menuWidth, y + 2, TOUCH_MASK_USER | i);
                }
                // The selected row's label is raised one pixel.
                if (i == select_) stringy--;
                // A disabled row (state 0) is grey whether or not it is selected. Enabled rows are
                // black, except the selected one, which is white.
                if (row[1] == 0)
                {
                    g.SetColor(Graphics.GetColorOfRGB(128, 128, 128));
                }
                else if (i != select_)
                {
                    g.SetColor(Graphics.GetColorOfRGB(0, 0, 0));
                }
                else
                {
                    g.SetColor(Graphics.GetColorOfRGB(255, 255, 255));
                }

                string menuLabel = MENU_STR[row[0]];

                // The current font size is saved here and restored after drawing, so the smaller
                // size used for some labels does not carry over to later rows.
                Font font = g.GetFont(null);
                int fontSize = font.GetSize();

                // Only under the en-US language code, and only for four specific MENU_STR entries,
                // the font is set to size 11 before drawing.
                if(Language.GetLanguageCode() == "en-US"){
                    if(menuLabel == "研究" || menuLabel == "改良" || menuLabel == "ﾒﾝﾊﾞｰﾘｽﾄ" || menuLabel == "収支情報" ){

                        Lib.SetFontSize(g, font, 11);   
                    }
                }

                if (type_ == TYPE_MAIN_MENU)
                {
                    g.DrawString(MENU_STR[row[0]], tx, stringy, 2);
                }
                else
                {
                    // For non-main menus, the text is drawn at tx with the default anchor and
                    // shifted 2 pixels left when En() is true.
                    g.DrawString(MENU_STR[row[0]], tx + (En() ? -2 : 0), stringy);
                }

                Lib.SetFontSize(g, font, fontSize);  

                //値チェック
                int menuIndex = row[0];
                bool new_ = false;
                // The lab row gets a new mark if any non-null item with category_ 1 has new_ set.
                // The loop keeps overwriting new_ and stops at the first true value.
                if (menuIndex == MENU_LAB)
                {
                    for (int j = 0; j < apdat_.itemData_.Length && !new_; j++)
                    {
                        if (apdat_.itemData_[j] != null && apdat_.itemData_[j].category_ == 1)
                        {
                            new_ = apdat_.itemData_[j].new_;
                        }
                    }
                }
                // Talent and recruit rows look only at characters with team_ -1 and offerWeek_ of
                // 0 or more. Characters for which Check(8) is true are skipped unless bit 16 of
                // save_.ints[6] is set.
                if (menuIndex == MENU_TALENT || menuIndex == MENU_RECRUIT)
                {
                    for (int j = 0; j < apdat_.characters_.Length && !new_; j++)
                    {
                        Character character = apdat_.characters_[j];
                        if (character == null || character.team_ != -1 || character.offerWeek_ < 0)
                        {
                            continue;
                        }
                        if (character.Check(8) && !BitUtil.Check(apdat_.save_.ints[6], 16))
                        {
                            continue;
                        }
                        new_ = character.new_;
                    }
                }
                // Collects two flags from found entries whose appearWeeksWait_ is 0 and whose new_
                // is set: one for grand-prix entries and one for all other types. new_ is not set
                // inside this loop, so every entry is scanned.
                if (menuIndex == MENU_ENTRY || menuIndex == MENU_GRANDPRIX || menuIndex == MENU_GRASSRACE)
                {
                    bool newTypeOne = false;
                    bool newOtherType = false;
                    for (int j = 0; j < apdat_.entryData_.Length && !new_; j++)
                    {
                        EntryData entry = apdat_.entryData_[j];
                        if (entry != null && entry.state_ == EntryData.STATE_FINDED && entry.appearWeeksWait_ == 0
                            && entry.new_)
                        {
                            if (entry.type_ == EntryData.TYPE_GRANDPRIX)
                            {
                                newTypeOne = true;
                            }
                            else
                            {
                                newOtherType = true;
                            }
                        }
                    }
                    // The grand-prix flag is cleared unless bit 1 of save_.ints[6] is set, and
                    // also whenever save_.ints[24] is not -1. The other flag is cleared whenever
                    // save_.ints[23] is not -1.
                    if (!BitUtil.Check(apdat_.save_.ints[6], 1))
                    {
                        newTypeOne = false;
                    }
                    if (apdat_.save_.ints[24] != -1)
                    {
                        newTypeOne = false;
                    }
                    if (apdat_.save_.ints[23] != -1)
                    {
                        newOtherType = false;
                    }
                    // The entry row shows the mark if either flag survived. The grand-prix and
                    // grass-race rows each show only their own flag.
                    if (menuIndex == MENU_ENTRY)
                    {
                        new_ = newTypeOne || newOtherType;
                    }
                    if (menuIndex == MENU_GRANDPRIX)
                    {
                        new_ = newTypeOne;
                    }
                    if (menuIndex == MENU_GRASSRACE)
                    {
                        new_ = newOtherType;
                    }
                }
                // Office and sponsor rows check sponsors only while bit 2 of save_.ints[6] is set.
                // The mark appears if any sponsor that passes CheckEnable has new_ set.
                if (menuIndex == MENU_OFFICE || menuIndex == MENU_SPONSOR)
                {
                    if (BitUtil.Check(apdat_.save_.ints[6], 2))
                    {
                        for (int j = 0; j < apdat_.sponsorData_.Length && !new_; j++)
                        {
                            if (apdat_.sponsorData_[j] != null && apdat_.sponsorData_[j].CheckEnable())
                            {
                                new_ = apdat_.sponsorData_[j].new_;
                            }
                        }
                    }
                }
                if (new_)
                {
                    // The new mark is drawn 18 pixels left of the text start, beside the row's
                    // icon position.
                    apdat_.resCom_.DrawSeb(g, x - 18, ty - 1, 16);
                }
                // The cursor is drawn only when cursor is true, the row is selected, and this form
                // is on top. Menus whose offset is under 120 get seb[0] just past the right edge,
                // with 3 extra pixels for type 2. Other menus get seb[1] at the left edge.
                if (i == select_ && cursor)
                {
                    if (apdat_.IsTopForm(this))
                    {
                        int ad = 0;
                        if (type == 2)
                        {
                            ad = 3;
                        }
                        if (menuRight < 120)
                        {
                            apdat_.resCom_.seb[0].Draw(g, menuRight + 1 + menuWidth + 1 + ad, menuBottom + 5 + y * i + 8,
                            apdat_.resCom_.img);
                        }
                        else
                        {
                            apdat_.resCom_.seb[1].Draw(g, menuRight - 2, menuBottom + 5 + y * i + 8,
                            apdat_.resCom_.img);
                        }
                    }
                }
            }
        }

        int[] FrameMenu()
        {
            // Uses -1 as the result_ left behind when the menu is cancelled.
            return FrameMenu(-1);
        }

        /// <summary>
        /// Runs one frame of menu input. It grows frame_ to at most 3, redraws all forms, and moves
        /// select_ with wrap-around. It returns the chosen menus_ row, state included, so the
        /// caller must check row[1] for a disabled entry. On cancel it sets result_ to backResult
        /// and pops, returning null. menus_ must hold at least one row, because a key press divides
        /// by its length.
        /// </summary>
        int[] FrameMenu(int backResult)
        {
            frame_++;
            if (frame_ > 3) frame_ = 3;
            formMan_.DrawAllForms();
            if (canvas_.CheckKeyRepeat(KEYBIT_UP))
            {
                // Adding Length - 1 is a step up with wrap-around that never goes negative. With
                // three rows, select_ 0 becomes 2.
                select_ = (select_ + menus_.Length - 1) % menus_.Length;
            }
            if (canvas_.CheckKeyRepeat(KEYBIT_DOWN))
            {
                select_ = (select_ + 1) % menus_.Length;
            }
            // sub is true for the main menu itself, and for a SubForm directly above a main-menu
            // SubForm, found by id 5 one place lower in the stack. Only then do the right and left
            // keys also confirm and cancel.
            bool sub = false;
            if (type_ == TYPE_MAIN_MENU)
            {
                sub = true;
            }
            else
            {
                int index = formMan_.GetFormIndex(this);
                if (index > 0)
                {
                    FormBase form = formMan_.GetForm(index - 1);
                    if (form.GetId() == 5 && ((SubForm)form).type_ == TYPE_MAIN_MENU)
                    {
                        sub = true;
                    }
                }
            }
            if (canvas_.CheckKeyPulse(KEYBIT_SELECT) || (sub && canvas_.CheckKeyPulse(KEYBIT_RIGHT)))
            {
                // frame_ is forced to 3 and all forms are redrawn, so the menu's last drawn frame
                // is full size before the row is returned.
                frame_ = 3;
                formMan_.DrawAllForms();
                return menus_[select_];
            }
            if (apdat_.IsPushSoftLabel(3) || (sub && canvas_.CheckKeyPulse(KEYBIT_LEFT)))
            {
                result_ = backResult;
                Pop();
            }
            return null;
        }

        /// <summary>
        /// Loads the image resources for the event at eventIds_[index] if that slot is empty.
        /// Before loading, every held event resource is disposed and cleared, so at most one stays
        /// loaded. Loading resets frame_ and the eventAnim_ counters and, for TYPE_EVENT, picks
        /// jingle 5 for id 0 or 6 for id 1. If the slot is already loaded, nothing changes.
        /// </summary>
        void SetEvent(int index)
        {
            int id_index = eventIds_[index];

            if (resEvents_[id_index] == null)
            {
                for (int i = 0; i < resEvents_.Length; i++)
                {
                    if (resEvents_[i] != null)
                    {
                        resEvents_[i].Dispose();
                    }
                    resEvents_[i] = null;
                }
                resEvents_[id_index] = new ResourceManager("img" + id_index + ".inf", "seb" + id_index + ".inf", null, null, null, null, null);
                resEvents_[id_index].Load(RecordStore.ReadRecord(1, 3), 3);
                frame_ = 0;
                if (eventAnim_ != null)
                {
                    for (int j = 0; j < eventAnim_.Length; j++)
                    {
                        eventAnim_[j] = 0;
                    }
                }
                if (type_ == TYPE_EVENT)
                {
                    if (id_index == 0)
                    {
                        jingle_ = 5;
                    }
                    if (id_index == 1)
                    {
                        jingle_ = 6;
                    }
                }
            }
        }

        /// <summary>
        /// Runs one frame of the result or report screen chosen by type_. It returns the result of
        /// Pop or Push when the screen closes or opens a dialog, and true in all other cases,
        /// including types not handled here.
        /// </summary>
        bool UpdateReportsAndResults()
        {
            if (type_ == TYPE_EMPROY_GROUP)
            {
                if (canvas_.CheckKeyRepeat(KEYBIT_LEFT))
                {
                    // Left and right cycle through the groups, with the added length keeping the
                    // index non-negative. Select stores the page index in result_. Cancel pops
                    // without setting result_.
                    page_ = (page_ + -1 + apdat_.groups_.Length) % apdat_.groups_.Length;
                }
                else if (canvas_.CheckKeyRepeat(KEYBIT_RIGHT))
                {
                    page_ = (page_ + 1 + apdat_.groups_.Length) % apdat_.groups_.Length;
                }
                if (canvas_.CheckKeyPulse(KEYBIT_SELECT))
                {
                    result_ = page_;
                    return Pop();
                }
                if (apdat_.IsPushSoftLabel(3))
                {
                    return Pop();
                }
            }
            else if (type_ == TYPE_RACE_MACHINE)
            {
                // Same cycling as the group screen, but result_ receives the list1_ value at the
                // page rather than the page index.
                if (canvas_.CheckKeyRepeat(KEYBIT_LEFT))
                {
                    page_ = (page_ + -1 + list1_.Length) % list1_.Length;
                }
                else if (canvas_.CheckKeyRepeat(KEYBIT_RIGHT))
                {
                    page_ = (page_ + 1 + list1_.Length) % list1_.Length;
                }
                if (canvas_.CheckKeyPulse(KEYBIT_SELECT))
                {
                    result_ = list1_[page_];
                    return Pop();
                }
                if (apdat_.IsPushSoftLabel(3))
                {
                    return Pop();
                }
            }
            else if (type_ == TYPE_REPORT)
            {
                // frame_ loops from 0 to 19, and left and right toggle between two pages.
                frame_ = (frame_ + 1) % 20;
                if (canvas_.CheckKeyRepeat(KEYBIT_LEFT))
                {
                    page_ = (page_ - 1 + 2) % 2;
                }
                if (canvas_.CheckKeyRepeat(KEYBIT_RIGHT))
                {
                    page_ = (page_ + 1) % 2;
                }
                if (apdat_.IsPushSoftLabel(3))
                {
                    return Pop();
                }
            }
            else if (type_ == TYPE_SPONSOR_PAY)
            {
                // Page 0 reveals the payment table one step at a time, and select_ serves as the
                // row cursor. At -1 it waits more than 10 frames. Each sponsor row then fills its
                // three columns on successive frames: 1 first, then the base pay, then the bonus
                // pay.
                if (page_ == 0)
                {
                    frame_++;
                    if (select_ == -1)
                    {
                        if (frame_ > 10)
                        {
                            select_++;
                            frame_ = 0;
                            value1_ = 0;
                        }
                    }
                    else if (0 <= select_ && select_ < apdat_.sponsors_.Size())
                    {
                        SponsorData sponsorData = apdat_.sponsorData_[((JInteger)apdat_.sponsors_.ElementAt(select_))
                            .IntValue()];
                        int[] amounts = qlist1_[select_];
                        if (frame_ > 0)
                        {
                            if (value1_ == 0)
                            {
                                amounts[value1_] = 1;
                                value1_++;
                                frame_ = 0;
                            }
                            else if (value1_ == 1)
                            {
                                amounts[value1_] = sponsorData.GetBasePay();
                                value1_++;
                                frame_ = 0;
                            }
                            else if (value1_ == 2)
                            {
                                amounts[value1_] = sponsorData.GetBonusPay();
                                // Setting frame_ to -10 makes the next sponsor row wait until
                                // frame_ climbs back above 0, which takes 11 frames.
                                frame_ = -10;
                                value1_ = 0;
                                select_++;
                            }
                        }
                    }
                    else if (select_ == apdat_.sponsors_.Size())
                    {
                        if (frame_ > 1)
                        {
                            int[] totalRow = qlist1_[apdat_.sponsors_.Size()];
                            totalRow[0] = value3_;
                        }
                        if (frame_ > 6)
                        {
                            frame_ = 0;
                            select_++;
                        }
                    }
                    if (select_ == qlist1_.Length)
                    {
                        // On confirm, value3_ is booked as a report and added to money. The screen
                        // then switches to page 1 and rebuilds qlist1_ so that each sponsor's
                        // remaining amount is its attention_. Sponsors already at maximum
                        // satisfaction get 0 remaining and a qlist2_ counter of 100, so they count
                        // as finished at once.
                        if (apdat_.IsPushSoftLabel(3, KEYBIT_SELECT))
                        {
                            apdat_.AddReport(0, 1, value3_);
                            apdat_.AddMoney(value3_);

                            formMan_.DrawAllForms();
                            page_ = 1;
                            frame_ = 0;
                            for (int i = 0; i < apdat_.sponsors_.Size(); i++)
                            {
                                int id = ((JInteger)apdat_.sponsors_.ElementAt(i)).IntValue();
                                SponsorData sponsorData = apdat_.sponsorData_[id];
                                qlist2_[i][0] = 0;
                                qlist1_[i] = new int[1];
                                qlist1_[i][0] = sponsorData.attention_;
                                if (sponsorData.satisfaction_ >= sponsorData.GetMaxSatisfaction())
                                {
                                    qlist1_[i][0] = 0;
                                    qlist2_[i][0] = 100;
                                }
                                // Parking select_ one below qlist1_.Length blocks the confirm
                                // check until the transfer on page 1 sets it to the full length.
                                select_ = qlist1_.Length - 1;
                            }
                        }
                    }
                }
                else
                {
                    // After a 10-frame wait, each frame moves part of every sponsor's remaining
                    // attention into satisfaction. The step size depends on the amount left: 1
                    // below 10, 5 below 50, 10 below 100, 20 below 200, 30 below 300, 40 below
                    // 400, and 50 otherwise. For example, 120 left picks a step of 20.
                    frame_++;
                    if (frame_ > 10)
                    {
                        bool fin = true;
                        for (int i = 0; i < apdat_.sponsors_.Size(); i++)
                        {
                            // A finished row counts its qlist2_ value up each frame. The transfer
                            // ends only when every finished row's counter has reached 30 and no
                            // row has any amount left.
                            if (qlist1_[i][0] == 0)
                            {
                                qlist2_[i][0]++;
                                if (qlist2_[i][0] < 30)
                                {
                                    fin = false;
                                }
                            }
                            else
                            {
                                int value = 0;
                                if (qlist1_[i][0] < 10)
                                {
                                    value = 1;
                                }
                                else
                                    if (qlist1_[i][0] < 50)
                                    {
                                        value = 5;
                                    }
                                    else
                                        if (qlist1_[i][0] < 100)
                                        {
                                            value = 10;
                                        }
                                        else
                                            if (qlist1_[i][0] < 200)
                                            {
                                                value = 20;
                                            }
                                            else
                                                if (qlist1_[i][0] < 300)
                                                {
                                                    value = 30;
                                                }
                                                else
                                                    if (qlist1_[i][0] < 400)
                                                    {
                                                        value = 40;
                                                    }
                                                    else
                                                    {
                                                        value = 50;
                                                    }
                                // The step is passed through AppData.ClampMax with the remaining
                                // amount before it is subtracted, and satisfaction is passed
                                // through it with the sponsor's maximum.
                                value = AppData.ClampMax(value, qlist1_[i][0]);
                                qlist1_[i][0] -= value;
                                SponsorData sponsorData = apdat_.sponsorData_[((JInteger)apdat_.sponsors_.ElementAt(i))
                                    .IntValue()];
                                sponsorData.satisfaction_ = AppData.ClampMax(sponsorData.satisfaction_ + value,
                                    sponsorData.GetMaxSatisfaction());
                                // A sponsor that hits maximum satisfaction has its remaining
                                // amount set to 0, which ends its transfer even if attention was
                                // left.
                                if (sponsorData.satisfaction_ >= sponsorData.GetMaxSatisfaction())
                                {
                                    qlist1_[i][0] = 0;
                                }
                                fin = false;
                            }
                        }
                        if (fin)
                        {
                            select_ = qlist1_.Length;
                        }
                    }
                    if (select_ == qlist1_.Length)
                    {
                        // On confirm, every sponsor's attention_ is cleared. Each sponsor at
                        // maximum satisfaction whose bonusGet_ is still false gets one bonus
                        // script. The sponsor's character_ is written to save_.ints[8] just before
                        // its term check. Scripts are queued with delays of 20, 80, 140 and so on,
                        // 60 apart by count. bonusGet_ then stops any repeat.
                        if (apdat_.IsPushSoftLabel(3, KEYBIT_SELECT))
                        {
                            for (int i = 0; i < apdat_.sponsors_.Size(); i++)
                            {
                                int id = ((JInteger)apdat_.sponsors_.ElementAt(i)).IntValue();
                                SponsorData sponsorData = apdat_.sponsorData_[id];
                                sponsorData.attention_ = 0;
                            }
                            int count = 0;
                            for (int i = 0; i < apdat_.sponsors_.Size(); i++)
                            {
                                int id = ((JInteger)apdat_.sponsors_.ElementAt(i)).IntValue();
                                SponsorData sponsorData = apdat_.sponsorData_[id];
                                if (sponsorData.satisfaction_ >= sponsorData.GetMaxSatisfaction()
                                    && !sponsorData.bonusGet_)
                                {
                                    apdat_.save_.ints[8] = sponsorData.character_;

                                    if (apdat_.CheckTermScript(sponsorData.bonusScriptTerm_))
                                    {
                                        apdat_.AddDelayScript(sponsorData.bonusScriptTrue_, sponsorData.name_ + "\t" + sponsorData.post_,
                                            null, 20 + count * 60);
                                    }
                                    else
                                    {
                                        apdat_.AddDelayScript(sponsorData.bonusScriptFalse_, sponsorData.name_ + "\t" + sponsorData.post_,
                                            null, 20 + count * 60);
                                    }
                                    sponsorData.bonusGet_ = true;
                                    count++;
                                }
                            }
                            return Pop();
                        }
                    }
                }
            }
            else if (type_ == TYPE_DEVELOPED_MACHINE || type_ == TYPE_DEVELOPED_PARTS)
            {
                // Both developed screens wait until frame2_ reaches 10 before any counting. After
                // that, list1_[select_] climbs toward its target by a fifth of the gap, with
                // AppData.ClampMin applied against 1. A gap of 50 gives a step of 10. select_
                // moves to the next value only when a value matches its target exactly.
                Group group = apdat_.groups_[arg1_];
                Car machineCar = group.car_;
                frame2_++;
                if (frame2_ < 10)
                {//エフェクト前の待ち時間
                    return true;
                }
                if (type_ == TYPE_DEVELOPED_MACHINE)
                {
                    // Maps the cursor to car status indexes 0 to 2, so list1_ here holds at most
                    // three values.
                    int[] statusIndexes = new int[] { 0, 1, 2 };
                    if (select_ < list1_.Length)
                    {
                        int targetValue = machineCar.status_[statusIndexes[select_]];
                        if (targetValue != list1_[select_])
                        {
                            list1_[select_] += AppData.ClampMin((targetValue - list1_[select_]) / 5, 1);
                        }
                        else
                        {
                            select_++;
                        }
                    }
                    // Once every value is shown, frame_ and seb[4] animate. Select raises each
                    // stored high record that the shown value beats.
                    if (select_ >= list1_.Length)
                    {
                        frame_++;
                        apdat_.resCom_.seb[4].Frame();
                        if (canvas_.CheckKeyPulse(KEYBIT_SELECT))
                        {
                            CarData machineData = machineCar.GetData();
                            for (int i = 0; i < list1_.Length; i++)
                            {
                                if (machineData.highRecord_[i] < list1_[i])
                                {
                                    machineData.highRecord_[i] = list1_[i];
                                }
                            }
                            // rate is an integer percentage of list3_[0] over list3_[1], so
                            // list3_[1] must not be 0. Jingle 5 plays at 100 or more, and 6 below
                            // that. The event depends on the band: below 85 gives 175, 85 to 99
                            // gives 174, exactly 100 gives 173, 101 to 115 gives 172, and above
                            // 115 gives 171. For example, 92 of 80 gives 115 and event 172.
                            int rate = list3_[0] * 100 / list3_[1];
                            if (rate >= 100)
                            {
                                jingle_ = 5;
                            }
                            else
                            {
                                jingle_ = 6;
                            }
                            if (rate < 85)
                            {
                                apdat_.ExecEvent(175, null, null);
                            }
                            else if (rate < 100)
                            {
                                apdat_.ExecEvent(174, null, null);
                            }
                            else if (rate == 100)
                            {
                                apdat_.ExecEvent(173, null, null);
                            }
                            else if (rate <= 115)
                            {
                                apdat_.ExecEvent(172, null, null);
                            }
                            else
                            {
                                apdat_.ExecEvent(171, null, null);
                            }
                            return Pop();
                        }
                    }
                }
                else
                {
                    if (select_ < list1_.Length)
                    {
                        // For parts, list4_ chooses which parts_ entry each row shows. Index 3 of
                        // that entry is the target, and index 0 is the parts id whose high record
                        // is updated.
                        int targetValue = machineCar.parts_[list4_[select_]][3];
                        if (targetValue != list1_[select_])
                        {
                            list1_[select_] += AppData.ClampMin((targetValue - list1_[select_]) / 5, 1);
                        }
                        else
                        {
                            select_++;
                        }
                    }
                    if (select_ >= list1_.Length)
                    {
                        frame_++;
                        apdat_.resCom_.seb[4].Frame();
                        if (canvas_.CheckKeyPulse(KEYBIT_SELECT))
                        {
                            for (int i = 0; i < list1_.Length; i++)
                            {
                                PartsData partsData = apdat_.partsData_[machineCar.parts_[list4_[i]][0]];
                                if (partsData.highRecord_ < list1_[i])
                                {
                                    partsData.highRecord_ = list1_[i];
                                }
                            }
                            int rate = list3_[0] * 100 / list3_[1];
                            if (rate >= 100)
                            {
                                jingle_ = 5;
                            }
                            else
                            {
                                jingle_ = 6;
                            }
                            if (rate < 85)
                            {
                                apdat_.ExecEvent(175, null, null);
                            }
                            else if (rate < 100)
                            {
                                apdat_.ExecEvent(174, null, null);
                            }
                            else if (rate == 100)
                            {
                                apdat_.ExecEvent(173, null, null);
                            }
                            else if (rate <= 115)
                            {
                                apdat_.ExecEvent(172, null, null);
                            }
                            else
                            {
                                apdat_.ExecEvent(171, null, null);
                            }
                            return Pop();
                        }
                    }
                }
            }
            else if (type_ == TYPE_TUNEUPD_PARTS || type_ == TYPE_TUNEUPD_MACHINE)
            {
                // Sound effect 7 plays at frame 24. After frame 75, mode_ becomes 1 and select
                // closes the screen. The machine variant also clears that car data's tuneBonus_.
                frame_++;
                if (frame_ > 75)
                {
                    mode_ = 1;
                    apdat_.resCom_.seb[4].Frame();
                    if (canvas_.CheckKeyPulse(KEYBIT_SELECT))
                    {
                        if (type_ == TYPE_TUNEUPD_MACHINE)
                        {
                            apdat_.carData_[arg2_].tuneBonus_ = 0;
                        }
                        return Pop();
                    }
                }
                if (frame_ == 24)
                {
                    apdat_.PlaySe(7);
                }
            }
            else if (type_ == TYPE_LEVELUP_MACHINE_PARTS)
            {
                // ary1_ and ary2_ are parallel queues with one entry per level-up. On each select,
                // the head's exp_ is cleared (car data when its first value is 0, parts data
                // otherwise) and both heads are removed. mode_ and frame_ are reset so the next
                // entry replays, and the screen pops once the queue is empty.
                frame_++;
                if (frame_ > 75)
                {
                    mode_ = 1;
                    apdat_.resCom_.seb[4].Frame();
                    if (canvas_.CheckKeyPulse(KEYBIT_SELECT) && ary1_.Size() > 0)
                    {
                        int[] levelUp = (int[])ary1_.FirstElement();
                        if (levelUp[0] == 0)
                        {
                            apdat_.carData_[levelUp[1]].exp_ = 0;
                        }
                        else
                        {
                            apdat_.partsData_[levelUp[1]].exp_ = 0;
                        }
                        ary1_.RemoveElementAt(0);
                        ary2_.RemoveElementAt(0);
                        mode_ = 0;
                        frame_ = 0;
                        if (ary1_.Size() == 0)
                        {
                            return Pop();
                        }
                    }
                }
                // The level-up sound plays at frame 40, 16 frames later than on the tune-up
                // screen.
                if (frame_ == 40)
                {
                    apdat_.PlaySe(7);
                }
            }
            else if (type_ == TYPE_ANALYSIS)
            {
                // After 90 frames, select adds value1_ as research and removes garage car arg1_
                // before popping.
                frame_++;
                if (frame_ > 90)
                {
                    mode_ = 1;
                    apdat_.resCom_.seb[4].Frame();
                    if (canvas_.CheckKeyPulse(KEYBIT_SELECT))
                    {
                        apdat_.AddResearch(value1_);
                        apdat_.RemoveGarageCar(arg1_);
                        return Pop();
                    }
                }
            }
            else if (type_ == TYPE_PAINT)
            {
                // A pending confirmation dialog is checked first. A result of 0 charges the
                // colour's cost, records the report, repaints the garage car, runs event 226, and
                // copies the colour to any Human that SearchCar finds for that car. Any other
                // result just drops the dialog.
                if (dialog_ != null)
                {
                    if (dialog_.result_ == 0)
                    {
                        int color = list1_[page_];
                        int cost = AppData.TEAMCOLOR_COST[color];
                        apdat_.AddReport(1, 4, cost);
                        apdat_.SubMoney(cost);
                        Car car = apdat_.garage_[arg1_];
                        car.color_ = color;
                        apdat_.ExecEvent(226, null, null);

                        Human human = apdat_.SearchCar(car);
                        if (human != null)
                        {
                            human.color_ = car.color_;
                        }
                        return Pop();
                    }
                    else
                    {
                        dialog_ = null;
                    }
                }

                if (canvas_.CheckKeyRepeat(KEYBIT_LEFT))
                {
                    page_ = (page_ + -1 + list1_.Length) % list1_.Length;
                }
                else if (canvas_.CheckKeyRepeat(KEYBIT_RIGHT))
                {
                    page_ = (page_ + 1 + list1_.Length) % list1_.Length;
                }
                if (canvas_.CheckKeyPulse(KEYBIT_SELECT))
                {
                    Car car = apdat_.garage_[arg1_];
                    int cost = AppData.TEAMCOLOR_COST[list1_[page_]];
                    // Choosing the car's current colour closes the screen at no cost. When
                    // save_.lngs[0] is below the cost, a message dialog is pushed instead.
                    // Otherwise the confirmation dialog is kept in dialog_, so its result can be
                    // read on a later frame.
                    if (list1_[page_] == car.color_)
                    {
                        return Pop();
                    }
                    if (apdat_.save_.lngs[0] < cost)
                    {
                        return Push(MakeDialog("お金が足りません"));
                    }
                    dialog_ = MakeDialog(LT("<0>を支払い\n色を変更します", YEN("万円", cost)),
                        BUTTONSTR_HAI_IIE);
                    return Push(dialog_);
                }
                if (apdat_.IsPushSoftLabel(3))
                {
                    return Pop();
                }
            }
            return true;
        }

        /// <summary>
        /// Draws value right-aligned at right, with each of the fig digits 6 pixels wide, so fig 3
        /// gives a 20-pixel field. An active field that is not in input mode gets a highlight
        /// behind the whole field. In input mode, only the 6-pixel cell for digit inputFig_,
        /// counted from the right, is filled.
        /// </summary>
        public void DrawInputValue(Graphics g, int right, int top, int value, bool inputMode, bool active, int color, int fig)
        {
            g.SetColor(AppData.COLOR_SELECT_BG);
            int width = (6 * fig) + 2;
            if (active)
            {
                if (!inputMode)
                {
                    g.FillRect(right - width - 1, top - 1, width + 2, 14);
                }
                else
                {
                    g.SetColor(AppData.COLOR_SELECT_BG);
                    g.FillRect(right - 6 - inputFig_ * 6 - 1, top, 6, 12);
                    // On the top form, seb[11] frames 0 to 3 are drawn left of the field, right of
                    // it, above the current digit cell, and below it.
                    if (apdat_.IsTopForm(this))
                    {
                        apdat_.resCom_.seb[11].DrawFrame(g, right - (width + 10) + 5, top + 4 - 1, apdat_.resCom_.img, 0);
                        apdat_.resCom_.seb[11].DrawFrame(g, right + 1, top + 4 - 1, apdat_.resCom_.img, 1);
                        apdat_.resCom_.seb[11].DrawFrame(g, right - 7 - inputFig_ * 6, top - 4 - 1, apdat_.resCom_.img, 2);
                        apdat_.resCom_.seb[11].DrawFrame(g, right - 7 - inputFig_ * 6, top + 12 + 3 - 1, apdat_.resCom_.img, 3);
                    }
                }
            }
            g.SetColor(color);
            g.DrawString("" + value, right, top, 4);
        }

        public bool IsMenu()
        {
            // A type counts as a menu when the fourth column of its configData_ row is 1.
            return configData_[type_][3] == 1;
        }

        public int GetBoxHeaderY(int boxTop)
        {
            // Header text sits 16 pixels above the box top, and footer text 4 pixels below the box
            // bottom.
            return boxTop - 16;
        }

        public int GetBoxFooterY(int boxBottom)
        {
            return boxBottom + 4;
        }

        /// <summary>
        /// Uses anchor 0 and margin 1, then forwards to the general overload.
        /// </summary>
        public void DrawCommand(Graphics g, string str, int x, int y, bool active, bool cursor, int[] command)
        {
            DrawCommand(g, str, x, y, 0, active, 1, cursor, command);
        }

        public void DrawCommand(Graphics g, string str, int x, int y, int anchor, bool active, bool cursor, int[] command)
        {
            DrawCommand(g, str, x, y, anchor, active, 1, cursor, command);
        }

        public void DrawCommand(Graphics g, string str, int x, int y, int anchor, bool active, int margin, bool cursor, int[] command)
        {
            // Drawing is handed to apdat_.DrawCommand together with this form and loopCounter_.
            apdat_.DrawCommand(g, str, x, y, anchor, active, margin, cursor, this, loopCounter_);
        }

        public void DrawCommand(Graphics g, string str, int x, int y, int anchor, bool active, int margin, bool cursor, int color, int[] command)
        {
            apdat_.DrawCommand(g, str, x, y, anchor, active, margin, cursor, this, loopCounter_, color);
        }

        public void DrawCommand(Graphics g, string str, int x, int y, int w, int anchor, bool active, bool cursor, int[] command)
        {
            // This overload passes an explicit width w to apdat_.DrawCommand and takes no margin.
            apdat_.DrawCommand(g, str, x, y, w, anchor, active, cursor, this, loopCounter_);
        }

        public override bool CheckMainWindow()
        {
            return false;
        }

        /// <summary>
        /// Chooses the two soft-key labels from the first two columns of configData_[type_], then
        /// applies per-screen overrides. An occupied garage slot uses 16. Training with mode_ not 0
        /// uses 0 for both. A parts slot whose first value is not -1 uses 15. The setup screen
        /// clears the second label on page 4.
        /// </summary>
        public void SetSoftlabel()
        {
            int mode1 = configData_[type_][0];
            int mode2 = configData_[type_][1];
            if (type_ == TYPE_GARAGE)
            {
                if (apdat_.garage_[page_] != null)
                {
                    mode1 = 16;
                }
            }
            if (type_ == TYPE_TRAINING)
            {
                if (mode_ != 0)
                {
                    mode1 = 0;
                    mode2 = 0;
                }
            }
            if (type_ == TYPE_PARTS_EQUIP)
            {
                if (qlist1_ != null && select_ < qlist1_.Length && qlist1_[select_][0] != -1)
                {
                    mode1 = 15;
                }
            }
            if (type_ == TYPE_SETUP)
            {
                Character human = apdat_.characters_[human_.driver_];

                if (page_ == 4)
                {
                    mode2 = 0;
                }
                // On the setup screen, a driver whose auraLevel_ is not -1 gets label 20 on pages
                // 0 to 2, and on page 3 only before frame_ reaches 10.
                if (human.auraLevel_ != -1)
                {
                    if (page_ < 3 || (page_ == 3 && frame_ < 10))
                    {
                        mode1 = 20;
                    }
                }
            }
            SetSoftLabel(AppData.softLabels_[mode1], AppData.softLabels_[mode2], null, null);
        }

    }//class

}//pack
