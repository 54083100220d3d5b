/*
 * Shows a two-page high-score screen: page 0 shows the best clear points and page 1 the best total
 * profit, each with its saved name and a decorative car. Init picks a random car and driver for
 * that car, loads the event sprite set and fixes the soft labels through ChangeState. Update flips
 * page_ with left/right and pops the form on soft key 3. Draw shifts the origin to centre a
 * 240-wide layout, and _draw reads page_ to choose which scores and name to render, advancing
 * frame2_ for the looping sprite.
 */
using java.util;
using kairo.unity.io;
using kairo.unity.ui;

namespace form
{
    public class RankForm : MyFormBase
    {
        /// <summary>
        /// Only state; it also indexes softLabels_, which has a single row, so ChangeState must be
        /// given 0.
        /// </summary>
        private const int STATE_TOP = 0;
        private const int RESEVENT_SEB_BG = 0;
        private const int RESEVENT_SEB_CHARA = 1;
        private const int RESEVENT_SEB_BOX = 1;
        private const int RESEVENT_SEB_MINIHAPPY = 2;
        private int frame_;
        private int frame2_;
        private int page_;
        public game.Human myCar_;
        private int state_;
        private ResourceManager resEvent_;
        private bool noCar_;
        // 決め打ちソフトキー
        private static readonly int[][] softLabels_ = new int[][]
	        {
		        new int[]{0, 3}
	        };

        /// <summary>
        /// When non-zero, InitMyCar overrides the random colour and driver with team 0's.
        /// </summary>
        public static int CALL_FORM = 0;

        public RankForm() : base(4)
        {
        }

        public override string ToString()
        {
            return "RankForm:" + state_;
        }

        public override bool Init()
        {
            base.Init();

            noCar_ = false;

            InitMyCar(null);
            resEvent_ = new ResourceManager("img2.inf", "seb2.inf", null, null, null, null, null);
            resEvent_.Load(RecordStore.ReadRecord(1, 3), 3);

            ChangeState(STATE_TOP);
            return true;
        }

        private void InitMyCar(Graphics g)
		{
            // チーム候補の仲間
            Vector<java.lang.JInteger> useCharas = new Vector<java.lang.JInteger>();
			// A character is a driver candidate when its bins[0] entry is positive and Check(16)
			// is false.
			for(int i=0; i<apdat_.sysSave_.bins[0].Length; i++)
			{
				if(apdat_.sysSave_.bins[0][i] > 0) {
					if (!apdat_.characters_[i].Check(16))
						useCharas.AddElement(new java.lang.JInteger(i));
				}
			}
            // チーム候補の車を探す
            Vector<java.lang.JInteger> useCars = new Vector<java.lang.JInteger>();
			for(int i=0; i<apdat_.carData_.Length; i++)
			{
				int[] takecar = apdat_.takeCars_[i];
				// Only cars whose takeCars_ entry starts with 1 are candidates.
				if(takecar[0] != 1) continue;
				useCars.AddElement(new java.lang.JInteger(i));
			}
            // チーム候補の車が無ければ、初期値を設定
            int carId = apdat_.sysSave_.ints[12];
            // With no candidate cars the saved ints[12] value is kept; otherwise the candidate
            // count is passed as the bound to Random to pick one.
            if (0 < useCars.Size())
            {
                carId = useCars.ElementAt(main.AppData.Random(useCars.Size())).IntValue();
            }
            // チーム候補の仲間が無ければ、初期値を設定
            int driver = apdat_.sysSave_.ints[13];
            if( 0 < useCharas.Size() ){
				driver = useCharas.ElementAt(main.AppData.Random(useCharas.Size())).IntValue();
			}
			
			// 車を出現させる
			myCar_ = new game.Human( 1, carId );
			myCar_.color_ = apdat_.sysSave_.ints[14];
			myCar_.driver_ = driver;

            // Team 0's driver may be negative, in which case the driver chosen above is kept.
            if (CALL_FORM != 0)
            {
                // チーム一号を使う（を使わざるを得ない）
                myCar_.color_ = apdat_.teamData_[0].color_;
                myCar_.driver_ = apdat_.groups_[0].driver_;
                // チーム一号に仲間が出現してなかったら、初期値を設定
                if (myCar_.driver_ < 0)
                    myCar_.driver_ = driver;
            }

        }

        public override bool Update()
        {
            // フレーム設定
            frame_ = (frame_ + 1) % int.MaxValue;

            if (state_ == STATE_TOP)
            {
                if (canvas_.CheckKeyRepeat(KEYBIT_LEFT))
                {
                    // 上キーを押したとき
                    page_ = (page_ - 1 + 2) % 2;
                }
                else if (canvas_.CheckKeyRepeat(KEYBIT_RIGHT))
                {
                    // 下キーを押したとき
                    page_ = (page_ + 1) % 2;
                }
                else if (apdat_.IsPushSoftLabel(3))
                {
                    // Leaves the screen; Pop's result becomes Update's return value.
                    return formMan_.Pop();
                }
            }

            return true;
        }

        public override void Draw(Graphics g)
        {
            int dx_ = 0;
            int dy_ = 13;

            // オフセット描画
            dx_ += (view_.GetGameWidth() - 240) / 2;
            // Centres the 240x240 layout, e.g. a 320-wide view gives dx_ = 40; dy_ adds a fixed 13
            // on top.
            dy_ += (view_.GetGameHeight() - 240) / 2;

            g.SetOrigin(dx_, dy_);
            try
            {
                _draw(g);
            }
            finally
            {
                // Runs even if drawing throws, so later drawing is not left offset.
                g.SetOrigin(0, 0);
            }
        }

        private void _draw(Graphics g)
        {
            Font defaultFont = g.GetFont(null);
            long highScore = apdat_.GetNetHighScore();
            long lowScore = apdat_.GetHighScore();

            // ページの設定
            if (page_ == 1)
            {
                // Page 1 replaces both scores with the money versions.
                highScore = apdat_.GettMoneyNetHighScore();
                lowScore = apdat_.GetMoneyHighScore();
            }

            if (state_ == STATE_TOP)
            {
                apdat_.DrawWindow(g, 200, 170, 0, "ハイスコア " + (page_ + 1) + "/" + 2);
                // (frame_ % 20) / 5 cycles 0 to 3, so the left arrow drifts left and the right
                // arrow drifts right by up to 3 pixels.
                surface.GameView.AddTouch(g, 1, 44 - ((frame_ % 20) / 5), 42, apdat_.resCom_.seb[5], 3, 16);
                surface.GameView.AddTouch(g, 1, 193 + ((frame_ % 20) / 5), 42, apdat_.resCom_.seb[5], 1, 18);

                string str = "最高クリアポイント";
                if (page_ == 1)
                {
                    str = LT("最高利益合計", 13L);
                }
                int dy = -9;

                g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
                g.DrawString(str, 120 - defaultFont.StringWidthF(str) / 2, 68 + dy);

                dy = 76;
                //ステージ演出

                resEvent_.DrawSeb(g, 29, dy + 2, RESEVENT_SEB_BG);
                resEvent_.DrawSeb(g, 52, dy + 2+80-2, RESEVENT_SEB_MINIHAPPY, frame2_);
                resEvent_.DrawSeb(g, 186, dy + 2 +80-2, RESEVENT_SEB_MINIHAPPY, frame2_);
                // Advances once per draw and wraps at the sprite's frame count; both mini sprites
                // share it.
                frame2_ = (frame2_ + 1) % resEvent_.seb[RESEVENT_SEB_MINIHAPPY].GetMaxFrame();

                string name = apdat_.sysSave_.strs[0 + page_];

                // The car and speech bubble appear only when the stored name for this page differs
                // from its default.
                if (!name.Equals(main.AppData.defSysSaveS_[0 + page_]))
                {
                  game.Human car = myCar_;

                  data.CarData preCarData = car.GetCarData();
                  // car is myCar_, so the difference is zero and px1 is always 120.
                  int px1 = 120 + main.AppData.RoundFloat(car.x_ - myCar_.x_);
                  int py1 = 120 + 60 + main.AppData.RoundFloat(car.y_) - 20 - 8;

                  try
                  {
                      if (!noCar_)
                          apdat_.DrawCar(g, px1, py1, preCarData, 4, car.color_, car.driver_, frame_, preCarData.tireResource_);
                  }
                  catch (System.Exception)
                  {
                      InitMyCar(g);
                  }
                  apdat_.DrawFukidashi(g, 120, dy + 80+1-30, 0, frame_);
                }

                dy = 72;
                g.SetColor(Graphics.GetColorOfRGB(0, 0, 60));
                g.DrawString(name, 120 - defaultFont.StringWidthF(name) / 2, 94 + dy);

                dy = 68;
                g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
                g.DrawString("ﾊｲｽｺｱ", 58, 66 + 52 + dy);
                string score = string.Empty;
                // Points use a P suffix; money uses 万円.
                if (page_ == 0)
                {
                    score = UNI("P", lowScore);
                }
                else if (page_ == 1)
                {
                    score = YEN("万円", lowScore);
                }
                g.SetColor(Graphics.GetColorOfRGB(200, 100, 60));
                // Right-aligned so the score ends at x = 186.
                g.DrawString(score, 186 - defaultFont.StringWidth(score), 66 + 52 + dy);
            }
        }

        public override bool Resume()
        {
            return true;
        }

        public override bool Finish()
        {
            if (null != resEvent_)
            {
                // Nulling afterwards makes a second Finish call skip Dispose.
                resEvent_.Dispose();
            }
            resEvent_ = null;
            return true;
        }

        private void ChangeState(int state)
        {
            state_ = state;
            SetSoftLabel();
        }

        private void SetSoftLabel()
        {
            // ソフトキーを決め打ち設定
            int[] soft = softLabels_[state_];
            if (null == soft)
            {
                return;
            }
            int l = soft[0];
            int r = soft[1];
            base.SetSoftLabel(main.AppData.softLabels_[l], main.AppData.softLabels_[r], null, null);
        }

        public override int GetTouchValue(int type, int index)
        {
            // This form exposes no touch values.
            return 0;
        }

        public override void SetTouchValue(int type, int value)
        {
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

}
