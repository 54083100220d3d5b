/*
 * Draws a segmented tuning gauge and the settings window, hires and dismisses characters, and maps
 * touch codes to form fields. Employ and Layoff both write the character id into the save's
 * talk-character slot. They then run the character's own script or a fallback event, and both
 * finish with ResetRoomObjects for the affected group. SetTouchValue and GetTouchValue share one
 * dispatch: the low 16 bits of the touch type are cleared, and the high half picks a field
 * (select_, scrollValue_, list1_, value3_ or list3_[page_]). DrawConfig registers touches whose
 * codes come back through that dispatch, and it reads current values through GetTouchValue while
 * drawing.
 */
using kairo.unity.ui;
using kairo.unity.surface;
using data;
using @base;
namespace form
{
    public partial class SubForm: MyFormBase
    {
        /// <summary>
        /// Splits left..right into max segments at row y. Segments with index below count use
        /// sprite frame 1 and the rest use frame 0. When actibe is set, the first frame-0 segment
        /// (i == count) gets an orange fill before its sprite is drawn and an orange outline after
        /// it, so the outline stays on top.
        /// </summary>
        public void DrawTuneGauge(Graphics g, int left, int right, int y, int count, int max, bool actibe)
        {
            // Returns before the sprite table is read; with max <= 0 the loop would draw nothing
            // anyway.
            if (max <= 0)
            {
                return;
            }
            kairo.unity.ui.Seb seb = this.apdat_.resRoom_.seb[23];
            for (int i = 0; i < max; i++)
            {
                int[] area = this.apdat_.GetEvenlyDivisionArea(left, right, 1, i, max);
                // Whatever end the division gives for the last segment, it is set to right, so
                // that segment absorbs any remainder.
                if (i == max - 1)
                {
                    area[1] = right;
                }
                // The area is inclusive, so [10, 29] gives a width of 20.
                int width = area[1] - area[0] + 1;
                int frame = 0;
                if (i < count)
                {
                    frame = 1;
                }
                if (actibe && frame == 0 && i == count)
                {
                    g.SetColor(Graphics.GetColorOfRGB(255, 0x80, 0));
                    g.FillRect(area[0] - 1, y - 1, width, 12f);
                }
                // The sprite entry is used below as: [1] image index, [2] and [3] source x and y,
                // [4] width, [5] height.
                int[] sprite = seb.GetSprite(frame, 0);
                kairo.unity.ui.Image img = this.apdat_.resRoom_.img[sprite[1]];
                // Each segment is a three-slice: half the sprite width is the left cap and half is
                // the right cap. The source column just after the left cap is repeated one pixel
                // at a time to fill the middle. Example: sprite width 10 and segment width 30 give
                // caps of 5 and 5 and a middle of 20. With an odd sprite width of 11, both caps
                // are still 5.
                int leftWidth = sprite[4] / 2;
                int rightWidth = sprite[4] / 2;
                int middleWidth = width - (leftWidth + rightWidth);
                // A segment narrower than both caps shrinks them alternately, left then right,
                // until the middle is zero. Example: caps 5+5 and width 7 give a middle of -3. The
                // left cap drops to 4 (middle -2), the right to 4 (-1), then the left to 3 (0), so
                // the caps end as 3 and 4.
                while (middleWidth < 0)
                {
                    leftWidth--;
                    middleWidth++;
                    if (middleWidth < 0)
                    {
                        rightWidth--;
                        middleWidth++;
                    }
                }
                g.DrawImage(img, area[0], y, sprite[2], sprite[3], leftWidth, sprite[5]);
                // The right cap is taken from the right end of the source (x + width -
                // rightWidth), so shrinking it trims its inner edge.
                g.DrawImage(img, area[1] - rightWidth, y, sprite[2] + sprite[4] - rightWidth, sprite[3], rightWidth, sprite[5]);
                for (int j = 0; j < middleWidth; j++)
                {
                    g.DrawImage(img, area[0] + leftWidth + j, y, sprite[2] + leftWidth, sprite[3], 1, sprite[5]);
                }
                // The outline is one pixel smaller in each size than the fill drawn earlier,
                // because DrawRect and FillRect take different extents.
                if (actibe && frame == 0 && i == count)
                {
                    g.SetColor(Graphics.GetColorOfRGB(255, 0x80, 0));
                    g.DrawRect(area[0] - 1, y - 1, width - 1, 11f);
                }
            }
        }
        /// <summary>
        /// Settles the character's cost, logs a report, plays a hiring script or event, and then
        /// adds the character to group. A negative cost is money received: AddMoney(-cost) and
        /// report kind 0. Zero or a positive cost is paid with SubMoney and report kind 1. The
        /// report amount is always positive; for example, cost -500 gives AddMoney(500) and
        /// AddReport(0, …, 500). The second report argument is 2 for drivers and 3 otherwise.
        /// </summary>
        public void Employ(int group, Character chara)
        {
            // The id is stored before any script or event runs, so anything reading this slot
            // during them sees this character.
            this.apdat_.save_.ints[SceneData.INT_USER_TALK_CHARACTER] = chara.id_;
            if (chara.cost_ < 0)
            {
                this.apdat_.AddMoney(-chara.cost_);
                if (chara.Check(Character.FLAG_TYPE_DRIVER))
                {
                    this.apdat_.AddReport(0, 2, -chara.cost_);
                }
                else
                {
                    this.apdat_.AddReport(0, 3, -chara.cost_);
                }
            }
            else
            {
                this.apdat_.SubMoney(chara.cost_);
                if (chara.Check(Character.FLAG_TYPE_DRIVER))
                {
                    this.apdat_.AddReport(1, 2, chara.cost_);
                }
                else
                {
                    this.apdat_.AddReport(1, 3, chara.cost_);
                }
            }
            // A non-empty employScript_ replaces all fallback events. Otherwise the mechanic flag,
            // not the driver flag used for reports, selects the event table. Mechanics: cost ≤300
            // gives 183, ≤600 gives 184, and above that 185; a negative-cost mechanic also falls
            // into the ≤300 case. Others: a negative cost gives 179, ≤1200 gives 180, ≤2500 gives
            // 181, and above that 182. Example: a non-mechanic costing 2000 triggers 181.
            if (chara.employScript_.Length > 0)
            {
                this.apdat_.ExecuteScript(chara.employScript_, true, null, null, 0);
            }
            else if (chara.Check(Character.FLAG_TYPE_MECHANIC))
            {
                if (chara.cost_ <= 300)
                {
                    this.apdat_.ExecEvent(183, null, null);
                }
                else
                {
                    if (chara.cost_ <= 600)
                    {
                        this.apdat_.ExecEvent(184, null, null);
                    }
                    else
                    {
                        this.apdat_.ExecEvent(185, null, null);
                    }
                }
            }
            else
            {
                if (chara.cost_ < 0)
                {
                    this.apdat_.ExecEvent(179, null, null);
                }
                else
                {
                    if (chara.cost_ <= 1200)
                    {
                        this.apdat_.ExecEvent(180, null, null);
                    }
                    else
                    {
                        if (chara.cost_ <= 2500)
                        {
                            this.apdat_.ExecEvent(181, null, null);
                        }
                        else
                        {
                            this.apdat_.ExecEvent(182, null, null);
                        }
                    }
                }
            }
            // Group membership changes only after the script or event call returns, and the room
            // objects of that group are then rebuilt.
            this.apdat_.groups_[group].Emproy(chara);
            this.apdat_.ResetRoomObjects(group);
        }
        /// <summary>
        /// Layoff moves no money. Unlike Employ, it removes the character from the group before the
        /// script or event runs.
        /// </summary>
        public void Layoff(Character chara)
        {
            int group = chara.GetGroup();
            // -1 from GetGroup is treated as "in no group"; the method returns with no save write,
            // event or room reset.
            if (group == -1)
            {
                return;
            }
            this.apdat_.groups_[group].Layoff(chara);
            this.apdat_.save_.ints[SceneData.INT_USER_TALK_CHARACTER] = chara.id_;
            if (chara.layoffScript_.Length > 0)
            {
                this.apdat_.ExecuteScript(chara.layoffScript_, true, null, null, 0);
            }
            else
            {
                // Every character without a layoff script gets the same event, 124.
                this.apdat_.ExecEvent(124, null, null);
            }
            this.apdat_.ResetRoomObjects(group);
        }
        public override void SetTouchValue(int type, int value)
        {
            // Only the high 16 bits select a case; the low half carries per-touch data such as the
            // row index that DrawConfig ORs into TOUCH_MASK_USER. Example: TOUCH_MASK_USER | 3
            // becomes TOUCH_MASK_USER. The default branch passes this masked type to the base
            // class.
            type = type & unchecked((int)0xffff0000u);
            switch (type)
            {
                case TOUCH_MASK_USER:
                {
                    this.select_ = value;
                    // In member and offer lists, a first entry of -10 or less cannot be selected
                    // when there is more than one entry. A selection of 0 is moved to 1, the
                    // scroll is recomputed for 7 visible rows, and a resulting scroll of 1 is
                    // reset to 0 so the list shows from the top.
                    if (this.type_ == TYPE_MEMBERLIST || this.type_ == TYPE_OFFERLIST)
                    {
                        if (1 < this.list1_.Length && this.list1_[0] <= -10 && this.select_ == 0)
                        {
                            this.select_ = 1;
                            this.ScrollUpdate(this.list1_.Length, 7);
                            if (this.scrollValue_ == 1 && this.select_ == 1)
                            {
                                this.scrollValue_ = 0;
                            }
                        }
                    }
                    break;
                }
                case 262144:
                    this.scrollValue_ = value;
                    break;
                case TOUCH_RACE_READY:
                    if (this.type_ == TYPE_RACE_READY)
                    {
                        // Race-ready packs two bytes. Example: 0x0305 gives list1_[0] = 3 and
                        // list1_[1] = 5. In other form types the whole value goes to list1_[0].
                        this.list1_[0] = (value & 0xff00) >> 8;
                        this.list1_[1] = value & 0xff;
                    }
                    else
                    {
                        this.list1_[0] = value;
                    }
                    break;
                case 851968:
                    this.list1_[1] = value;
                    break;
                case 917504:
                    this.value3_ = value;
                    break;
                case 983040:
                {
                    // The high byte of value picks the list1_ index and the low byte is stored.
                    // Example: 0x0207 sets list1_[2] = 7. GetTouchValue has no case for this code,
                    // so reads go to the base class.
                    int temp1 = ((value & 0xff00) >> 8)&0xff;
                    int temp2 = value & 0xff ;
                    this.list1_[temp1] = temp2;
                    break;
                }
                case 1114112:
                    // list3_ keeps one scroll position per page. In the three part-list types, the
                    // stored value passes through ScrollControl against the length of qlist1_ for
                    // that page. Parts-change and take-parts lists use 5 visible rows and the
                    // tune-parts list uses 6. Other types keep the raw value.
                    this.list3_[this.page_] = value;
                    if (this.type_ == TYPE_PARTS_CHANGE)
                    {
                        this.list3_[this.page_] = this.ScrollControl(this.qlist1_[this.page_].Length, 5, this.list3_[this.page_]);
                    }
                    else if (this.type_ == TYPE_TAKEPARTS)
                    {
                        this.list3_[this.page_] = this.ScrollControl(this.qlist1_[this.page_].Length, 5, this.list3_[this.page_]);
                    }
                    else if (this.type_ == TYPE_TUNE_PARTS_LIST)
                    {
                        this.list3_[this.page_] = this.ScrollControl(this.qlist1_[this.page_].Length, 6, this.list3_[this.page_]);
                    }
                    break;
                default:
                    base.SetTouchValue(type, value);
                    break;
            }
        }
        /// <summary>
        /// Mirrors SetTouchValue for the same masked codes. index is used only when the call falls
        /// through to the base class. For race-ready it returns only list1_[0], even when both
        /// bytes were unpacked.
        /// </summary>
        public override int GetTouchValue(int type, int index)
        {
            type = type & unchecked((int)0xffff0000u);
            switch (type)
            {
                case TOUCH_MASK_USER:
                {
                    return this.select_;
                }
                case 262144:
                {
                    return this.scrollValue_;
                }
                case TOUCH_RACE_READY:
                {
                    return this.list1_[0];
                }
                case 851968:
                {
                    return this.list1_[1];
                }
                case 917504:
                {
                    return this.value3_;
                }
                case 1114112:
                {
                    return this.list3_[this.page_];
                }
            }
            return base.GetTouchValue(type, index);
        }
        private void DrawConfig(Graphics g)
        {
            // Outside ja-JP and en-US the currency row is not drawn, so the window loses one
            // 24-pixel row. With English() false in such a locale, the height argument is 210 - 35
            // + 11 - 24 = 162.
            int langOffset = ((kairo.unity.util.Language.GetLanguageCode() != "ja-JP" && kairo.unity.util.Language.GetLanguageCode() != "en-US") ? 24 : 0);
            int heightOffset = ((!kairo.unity.util.Language.English()) ? (-35) : 10);
            int[] box = this.DrawWindow(g, 210, 210 + heightOffset + 11 - langOffset, MyFormBase.LT("設定"), 4, 4, 39, 80, MyFormBase.WNDFLAG_BOX);
            int left = box[MyFormBase.WNDRET_BOX_LEFT] + 10;
            int y = box[MyFormBase.WNDRET_BOX_TOP] + 10;
            int valueLeft = left + 65;
            int right = box[MyFormBase.WNDRET_BOX_RIGHT] - 15;
            // Rows are 24 pixels apart. In the Jp() layout the selection highlight fits the label
            // width (54 for volume rows, 48 for currency and orientation, 36 otherwise). Other
            // layouts use a fixed 56.
            for (int i = 0; i < form.SubForm.CONFIG_NAMES.Length; i++)
            {
                if (kairo.unity.util.Language.GetLanguageCode() != "ja-JP" && kairo.unity.util.Language.GetLanguageCode() != "en-US" && i == form.SubForm.CONFIG_CURRENCY)
                {
                    continue;
                }
                int labelWidth = 36;
                if (i == form.SubForm.CONFIG_BGM || i == form.SubForm.CONFIG_SE)
                {
                    labelWidth = 54;
                }
                else if (i == form.SubForm.CONFIG_CURRENCY || i == form.SubForm.CONFIG_ORIENTATION)
                {
                    labelWidth = 48;
                }
                if (this.select_ == i)
                {
                    g.SetColor(159, 189, 255);
                    if (MyFormBase.Jp())
                    {
                        g.FillRect((float)(left - 1), (float)(y - 1), (float)(labelWidth + 2), 14f);
                    }
                    else
                    {
                        g.FillRect((float)(left - 1), (float)(y - 1), 56f, 14f);
                    }
                }
                int touchLeft = left + 30;
                // A touch covering the label area selects this row; its code carries the row index
                // in the low bits that SetTouchValue masks off.
                surface.GameView.AddTouch(g, 6, -120, y - 6, 120 + touchLeft, 24, TOUCH_MASK_USER | i);
                g.SetColor(30, 30, 30);
                g.DrawString(form.SubForm.CONFIG_NAMES[i], (float)left, (float)y);
                // Reversed rows flip 0 and 1, so the stored value maps onto the displayed option
                // order. Example: a stored 0 highlights option 1.
                int value = this.GetTouchValue(form.SubForm.CONFIG_VALUES[i], 0);
                if (form.SubForm.CONFIG_VALUE_REVERSE[i])
                {
                    value = (value + 1) % 2;
                }
                // Volume rows show the number, add a step touch at each end, and add a drag slider
                // spanning valueLeft + 25 to right - 25.
                if (i == form.SubForm.CONFIG_BGM || i == form.SubForm.CONFIG_SE)
                {
                    g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
                    g.DrawString((long)value, (float)(valueLeft - 12), (float)y, 4);
                    surface.GameView.AddTouch(g, 21, touchLeft, y - 6, valueLeft + 20 - touchLeft, 24, TOUCH_MASK_USER | i, TouchOption.Create().ExtendValues(65552));
                    surface.GameView.AddTouch(g, 20, right - 20, y - 6, 240, 24, TOUCH_MASK_USER | i, TouchOption.Create().ExtendValues(65554));
                    surface.GameView.AddTouch(g, 19, valueLeft + 25, y - 6, right - valueLeft - 50, 24, form.SubForm.CONFIG_VALUES[i], TouchOption.Drag(g.GetOriginX() + valueLeft + 25, g.GetOriginY(), right - valueLeft - 50, 0, 6, 0).Flag(4).ExtendValues(TOUCH_MASK_USER | i));
                }
                else
                {
                    for (int j = 0; j < form.SubForm.CONFIG_VALUE_NAMES[i].Length; j++)
                    {
                        // Each option row is split into two equal slots. The selected slot gets a
                        // 54-pixel highlight centred on the slot, starting 27 pixels left of its
                        // centre.
                        int[] evenlyDivisionArea = this.apdat_.GetEvenlyDivisionArea(valueLeft, right, 2, j, 2);
                        bool selected = false;
                        // For orientation, slot 0 means a stored value of -1, and slot 1 matches
                        // any other value. Its touch value is the app's current orientation.
                        if (i == form.SubForm.CONFIG_ORIENTATION)
                        {
                            if (j == 0 && value == -1)
                            {
                                selected = true;
                            }
                            if (j == 1 && value != -1)
                            {
                                selected = true;
                            }
                        }
                        else if (value == j)
                        {
                            selected = true;
                        }
                        if (selected)
                        {
                            g.SetColor(159, 189, 255);
                            g.FillRect((float)(evenlyDivisionArea[0] + (evenlyDivisionArea[1] - evenlyDivisionArea[0]) / 2 - 26 - 1), (float)(y - 1), 54f, 14f);
                        }
                        g.SetColor(30, 30, 30);
                        // While sysSave_.ints[11] is 0, the first speed option is greyed out and
                        // the continue below skips its touch, so it cannot be picked.
                        if (i == form.SubForm.CONFIG_SPEED && j == 0 && this.apdat_.sysSave_.ints[11] == 0)
                        {
                            g.SetColor(128, 128, 128);
                        }
                        // In the ad-enabled trial the first orientation option is greyed out; this
                        // check only changes its colour.
                        if (i == form.SubForm.CONFIG_ORIENTATION && j == 0 && (GameDefines.ADMOB_ENABLE && kairo.common.cfg.Config.TRIAL_VERSION))
                        {
                            g.SetColor(128, 128, 128);
                        }
                        g.DrawString(form.SubForm.CONFIG_VALUE_NAMES[i][j], (float)(evenlyDivisionArea[0] + (evenlyDivisionArea[1] - evenlyDivisionArea[0]) / 2), (float)y, 2);
                        if (i == form.SubForm.CONFIG_SPEED && j == 0 && this.apdat_.sysSave_.ints[11] == 0)
                        {
                            continue;
                        }
                        int touchValue;
                        if (i == form.SubForm.CONFIG_ORIENTATION)
                        {
                            if (j == 0)
                            {
                                touchValue = -1;
                            }
                            else
                            {
                                touchValue = app_.GetOrientation();
                            }
                        }
                        else
                        {
                            touchValue = j;
                            // Touch values of reversed rows are flipped back, so tapping the
                            // displayed option stores the value that displays as that option.
                            if (form.SubForm.CONFIG_VALUE_REVERSE[i])
                            {
                                touchValue = (touchValue + 1) % 2;
                            }
                        }
                        // Slot 0's touch reaches left to touchLeft, and slot 1's runs 240 wide
                        // past its start. Together the two touches cover the row beyond the label.
                        // Each also carries the row code in its extended values.
                        if (j == 0)
                        {
                            surface.GameView.AddTouch(g, 6, touchLeft, y - 6, evenlyDivisionArea[1] + 2 - touchLeft, 24, base.Tv(form.SubForm.CONFIG_VALUES[i], touchValue), TouchOption.Create().ExtendValues(TOUCH_MASK_USER | i));
                        }
                        else
                        {
                            surface.GameView.AddTouch(g, 6, evenlyDivisionArea[0] - 2, y - 6, 240, 24, base.Tv(form.SubForm.CONFIG_VALUES[i], touchValue), TouchOption.Create().ExtendValues(TOUCH_MASK_USER | i));
                        }
                    }
                    // The arrows bob outward by loopCounter_ % 20 / 5, which is 0 to 3 pixels and
                    // steps every 5 frames. The left arrow moves left and the right arrow moves
                    // right.
                    this.apdat_.resCom_.DrawSeb(g, (float)(valueLeft - 7 - this.loopCounter_ % 20 / 5), (float)(y + 4), 5, 3);
                    this.apdat_.resCom_.DrawSeb(g, (float)(right + this.loopCounter_ % 20 / 5), (float)(y + 4), 5, 1);
                }
                y += 24;
            }
            // Help text for the selected row goes in the box footer. Rows without a branch here
            // show no text.
            y = this.GetBoxFooterY(box[MyFormBase.WNDRET_BOX_BOTTOM]);
            if (this.select_ == form.SubForm.CONFIG_QUALITY)
            {
                g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
                g.DrawString("速度優先にすると一部の演出や", (float)(box[MyFormBase.WNDRET_BOX_LEFT] + 15), (float)y, 17);
                g.DrawString("表示が削除されます", (float)(box[MyFormBase.WNDRET_BOX_LEFT] + 15), (float)(y + 18), 17);
            }
            else if (this.select_ == form.SubForm.CONFIG_SPEED)
            {
                g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
                g.DrawString("ゲームの動作速度を変更します", (float)(box[MyFormBase.WNDRET_BOX_LEFT] + 15), (float)y, 17);
                g.SetColor(Graphics.GetColorOfRGB(200, 0, 0));
                g.DrawString("ｹﾞｰﾑをｸﾘｱすると変更できます", (float)(box[MyFormBase.WNDRET_BOX_LEFT] + 15), (float)(y + 18));
            }
            else if (this.select_ == form.SubForm.CONFIG_BGM || this.select_ == form.SubForm.CONFIG_SE)
            {
                g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
                g.DrawString("ゲーム中のボリュームを", (float)(box[MyFormBase.WNDRET_BOX_LEFT] + 15), (float)y, 17);
                g.DrawString("設定します", (float)(box[MyFormBase.WNDRET_BOX_LEFT] + 15), (float)(y + 18), 17);
            }
            else if (this.select_ == form.SubForm.CONFIG_CURRENCY)
            {
                g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
                g.DrawString("お金の表記を変更できます", (float)(box[MyFormBase.WNDRET_BOX_LEFT] + 15), (float)y, 17);
                g.DrawString("\\100 = $1というレートです", (float)(box[MyFormBase.WNDRET_BOX_LEFT] + 15), (float)(y + 18), 17);
            }
            else if (this.select_ == form.SubForm.CONFIG_ORIENTATION)
            {
                // In the ad-enabled trial, orientation help is replaced by a red notice in English
                // or Japanese, chosen by En().
                if (GameDefines.ADMOB_ENABLE && kairo.common.cfg.Config.TRIAL_VERSION)
                {
                    g.SetColor(Graphics.GetColorOfRGB(200, 0, 0));
                    g.DrawString(MyFormBase.En() ? "Landscape mode available" : "横画面モードは", (float)(box[MyFormBase.WNDRET_BOX_LEFT] + 15), (float)y, 17);
                    g.DrawString(MyFormBase.En() ? "in the Full Version!" : "正式版でご利用頂けます!!", (float)(box[MyFormBase.WNDRET_BOX_LEFT] + 15), (float)(y + 18), 17);
                }
                else
                {
                    g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
                    g.DrawString("本体の向きに合わせて", (float)(box[MyFormBase.WNDRET_BOX_LEFT] + 15), (float)y, 17);
                    g.DrawString("画面を回転するか設定します", (float)(box[MyFormBase.WNDRET_BOX_LEFT] + 15), (float)(y + 18), 17);
                }
            }
            else if (this.select_ == form.SubForm.CONFIG_CHANGE_SPEED)
            {
                g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
                g.DrawString("レース中の速度表記を", (float)(box[MyFormBase.WNDRET_BOX_LEFT] + 15), (float)y, 17);
                g.DrawString("mph、km/hに変更します", (float)(box[MyFormBase.WNDRET_BOX_LEFT] + 15), (float)(y + 18), 17);
            }
        }
        /// <summary>
        /// Defers to the base class hash, so hashing behaves as in MyFormBase.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
