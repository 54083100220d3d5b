/*
 * Handles the form's teardown and its per-frame work. Finish disposes the resource events and,
 * unless the circuit images are only referenced, those images too; it then passes a resource list
 * to apdat_ according to type_ and runs any pending delayed script. Update first spends any
 * remaining wait_ frames redrawing all forms, then filters input, plays a queued jingle and
 * advances both seb entries, and hands off to _update before refreshing the soft labels.
 */
using UnityEngine;
using @base;

namespace form
{
    public partial class SubForm : MyFormBase
    {
        public override bool Finish()
        {
            base.Finish();
            if (this.resEvents_ != null)
            {
                // Each slot is disposed from last to first and then nulled, so null entries are
                // skipped and no stale reference stays in the array.
                for (int i = this.resEvents_.Length - 1; 0 <= i; i -= 1)
                {
                    if (this.resEvents_[i] != null)
                    {
                        this.resEvents_[i].Dispose();
                    }
                    this.resEvents_[i] = null;
                }
                this.resEvents_ = null;
            }
            if (this.imgCircuits_ != null)
            {
                // When refImgCircuits_ is set the images are not owned here, so only the array
                // reference is dropped and its entries are not disposed.
                if (!this.refImgCircuits_)
                {
                    for (int i = this.imgCircuits_.Length - 1; 0 <= i; i -= 1)
                    {
                        if (this.imgCircuits_[i] != null)
                        {
                            this.imgCircuits_[i].Dispose();
                        }
                        this.imgCircuits_[i] = null;
                    }
                }
                this.imgCircuits_ = null;
            }
            if (this.type_ == TYPE_PAINT)
            {
                // The list starts with the room default resources and then gets every entry of
                // allHumans_ appended, so UpdateResource receives both.
                java.util.Vector vector = new java.util.Vector();
                this.apdat_.AddRoomDefaultResource(vector);
                for (int i = 0; i < this.apdat_.allHumans_.Size(); i++)
                {
                    vector.AddElement(this.apdat_.allHumans_.ElementAt(i));
                }
                this.apdat_.UpdateResource(vector);
            }
            if (this.type_ == TYPE_MANUAL)
            {
                if (this.ary3_ != null)
                {
                    this.apdat_.UpdateResource(this.ary3_);
                }
            }
            if (this.delayEvent_ != null)
            {
                // The talk-character slot is written before the delayed script runs with the
                // event's stored arguments and line.
                this.apdat_.save_.ints[SceneData.INT_USER_TALK_CHARACTER] = this.delayEvent_.rideChara_;
                this.apdat_.ExecuteScript(this.apdat_.GetDelayScript(this.delayEvent_.delayId_), true, this.delayEvent_.args_, this.delayEvent_.argi_, this.delayEvent_.line_);
            }
            return true;
        }

        public override bool Resume()
        {
            return base.Resume();
        }

        public override bool Update()
        {
            base.Update();
            FormManager formManager = FormManager.GetInstance();
            this.untilActiveHide_ = false;
            // With wait_ at 2, the first call redraws, drops to 1 and returns; the second redraws,
            // reaches 0 and carries on in the same frame.
            if (0 < this.wait_)
            {
                this.formMan_.DrawAllForms();
                this.wait_ -= 1;
                if (0 < this.wait_)
                {
                    return true;
                }
            }
            int i = 0;
            if (this.canvas_.CheckKeyState(KEYBIT_UP))
            {
                i += 1;
            }
            if (this.canvas_.CheckKeyState(KEYBIT_DOWN))
            {
                i += 1;
            }
            if (this.canvas_.CheckKeyState(KEYBIT_LEFT))
            {
                i += 1;
            }
            if (this.canvas_.CheckKeyState(KEYBIT_RIGHT))
            {
                i += 1;
            }
            // Holding two or more directions at once, such as up and left (i = 2), clears the key
            // buffer.
            if (1 < i)
            {
                this.canvas_.ClearKeyBuffer();
            }
            // The counter wraps to 0 on reaching 0x7fffffff, so it stays non-negative.
            this.loopCounter_ = (this.loopCounter_ + 1) % 0x7fffffff;
            if (this.jingle_ != -1)
            {
                this.apdat_.PlayJingle(this.jingle_);
            }
            // Reset every frame, so a queued jingle plays only once.
            this.jingle_ = -1;
            this.apdat_.resCom_.seb[0].Frame();
            this.apdat_.resCom_.seb[1].Frame();
            bool result = this._update();
            this.SetSoftlabel();
            return result;
        }
    }
}
