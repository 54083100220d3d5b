/*
 * Draws the result popups that follow machine development, parts fitting, tuning or level-up, car
 * analysis and painting, choosing the layout from type_; any other type is passed to
 * DrawOfficeAndTuning. Each branch calls DrawWindow and places everything from the box coordinates
 * it returns: an event picture, a desk background, a car or part, animated figures, then a table
 * of values. Timing comes from frame_, and in the development branch also from per-row counters in
 * list2_ that this method increments itself, so each call advances those row animations. In the
 * development branch select_ counts revealed rows against list1_.Length and gates the confirm
 * icon; the tuning and analysis branches use mode_ == 1 instead.
 */
using kairo.unity.ui;
using kairo.unity.surface;
using kairo.unity.graph;
using main;

namespace form
{
	public partial class SubForm : MyFormBase
	{
		/// <summary>
		/// The first three branches return without drawing unless apdat_.IsTopForm reports this
		/// form on top; the paint branch and the fallback draw regardless.
		/// </summary>
		private void DrawResults(Graphics g)
		{
			// 開発完了
			if (type_ == TYPE_DEVELOPED_MACHINE || type_ == TYPE_DEVELOPED_PARTS) {
				if (apdat_.IsTopForm(this) == false) return;

				game.Group group = apdat_.groups_[arg1_];
				game.Car car = group.car_;
				data.CarData cardata = car.GetData();

				string name = "マシンの開発結果";
				if (type_ == TYPE_DEVELOPED_PARTS) {
					name = "パーツの組み込み結果";
				}

				// Example heights: machine 170 + 20 = 190; parts 190, or 206 when list4_ has four
				// or more entries, leaving room for one more row.
				int pwh = 170;
				if (type_ == TYPE_DEVELOPED_PARTS) {
					pwh += 20;
					if (list4_.Length >= 4) pwh += 16;
				}
				if (type_ == TYPE_DEVELOPED_MACHINE) {
					pwh += 20;
				}

				int[] wnd1 = DrawWindow(g, 203, pwh, name, 8, 8, 8, 80, WNDFLAG_BOX);

				// page_ picks the entry in eventIds_, and that event resource supplies the
				// picture, desk and figure sprites below.
				int imageId = eventIds_[page_];

				// イベント絵
				resEvents_[imageId].seb[0].DrawFrame(
					g, wnd1[WNDRET_BOX_LEFT] + 4, wnd1[WNDRET_BOX_TOP] + 4,
					resEvents_[imageId].img, 0, -1	// 仮のフレーム
				);

				// pcy is the baseline 83 px below the box top; the desk, car and figures are all
				// offset from it.
				int pcy = wnd1[WNDRET_BOX_TOP] + 4 + 79;

				// トークの話者
				int pbody_frame = 0;
				// The car body animates only once every row is revealed and list3_[0] exceeds
				// list3_[1]; otherwise it stays on frame 0.
				if (select_ >= list1_.Length && list3_[0] > list3_[1]) {
					pbody_frame = frame_;
				}
				resEvents_[imageId].DrawSeb(g, 120, pcy - 39, 1);	// 机の背景
				apdat_.DrawCar(g, 120, pcy - 39 + 24, car.GetData(), 4, car.color_, -1, pbody_frame);

				// メカニック
				if (group.GetMemberNum() == 0) {
					// With no members, two generic figures are drawn at x 60 and 180, using sprite
					// 4 instead of 2 under the same revealed condition but with list3_[0] below
					// list3_[1]; frame_ is wrapped by the sprite's frame count so it loops.
					int seb = 2;
					if (select_ >= list1_.Length && list3_[0] < list3_[1]) {
						seb = 4;
					}
					resEvents_[imageId].DrawSeb(g, 60, pcy - 1, seb, frame_ % resEvents_[imageId].seb[seb].GetMaxFrame());
					resEvents_[imageId].DrawSeb(g, 180, pcy - 1, seb, frame_ % resEvents_[imageId].seb[seb].GetMaxFrame());
				} else {
					int count = group.GetMemberNum();
					// When driver_ is -1 every figure comes from mechanic_ and plus shifts the
					// slot by one, skipping px[0]; otherwise slot 0 is the driver drawn 5 px
					// higher and mechanic j-1 follows. Example: driver present and count 3 gives x
					// 143, 73, 167; no driver and count 2 gives x 73 and 167. px holds seven
					// offsets, so plus + j must stay below 7.
					int plus = 0;
					if (group.driver_ == -1) {
						plus = 1;
					}
					int[] px = { 23, -47, 47, -62, 62, -77, 77 };
					for (int j = 0; j < count; j++) {
						int chara = -1;
						int py = pcy - 1;
						if (group.driver_ == -1) {
							chara = ((java.lang.JInteger)group.mechanic_.ElementAt(j)).IntValue();
						}
						else if (j == 0) {
							chara = group.driver_;
							py -= 5;
						}
						else {
							chara = ((java.lang.JInteger)group.mechanic_.ElementAt(j - 1)).IntValue();
						}
						int n = plus + j;
						int seb = 3;

						if (select_ >= list1_.Length && list3_[0] < list3_[1]) {
							seb = 4;
						}
						pbody_frame = frame_ + (AppData.BODY_PARAMS[seb][1] - 4);
						apdat_.DrawHuman(g, 120 + px[n], py, seb, apdat_.GetBodyFrame(seb, pbody_frame), chara, 0, -1, apdat_.teamData_[0].color_);
					}
				}

				int liney = pcy + 6;

				// 開発/発見
				if (type_ == TYPE_DEVELOPED_MACHINE) {
					liney -= 1;

					// ステータス名
					// 形状/外装/性能
					int[] sid = { 00, 01, 02 };

					// j = -1 draws the header row without the left cell; every row then advances
					// liney by 3 plus 13, the 16 px height of its boxes.
					for (int j = -1; j < sid.Length; j++) {
						g.SetColor(Graphics.GetColorOfRGB(153, 153, 153));
						if (j != -1) {
							g.DrawRect(32, liney, 36, 16);
						}
						g.DrawRect(68, liney, 37, 16);
						g.DrawRect(68 + 37, liney, 103, 16);

						liney += 3;
						if (j == -1) {
							g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
							PushFontSize(g, 10);
							g.DrawString("設計", 88, liney, 2);
							BackFontSize(g);
							g.DrawString("開発結果", 88 + 70, liney, 2);
						}
						else {
							int i = sid[j];

							PushFontSize(g, data.CarData.STATUSNAME[i] == "速度" ? 10 : 11);
							g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
							g.DrawString(data.CarData.STATUSNAME[i], 32 + 20, liney, 2);
							BackFontSize(g);
							g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
							// The design value comes from GetStatus for car.drive_; list1_[j]
							// beside it is the developed result.
							g.DrawString(java.lang.JString.ValueOf(cardata.GetStatus(car.drive_, i)), 68 + 32, liney, 4);
							int bx = 68 + 37 + 35;
							apdat_.DrawNumImage(g, 23, list1_[j], bx, liney + 1, 0, 4);
							// The record icon appears only when the row has a positive highRecord_
							// that the new result exceeds.
							if (cardata.highRecord_[j] > 0 && cardata.highRecord_[j] < list1_[j]) {
								apdat_.resCom_.DrawSeb(g, 68 + 37 + 103 - 7, liney + 2, 64);
							}
							// Only rows before select_ show a difference, so raising select_
							// reveals rows one by one.
							if (j < select_) {
								// Example: result 58 against design 52 gives "+6" in blue with
								// arrow frame 0 bobbing downward; -4 is red with frame 1 moving
								// upward; zero draws no difference.
								int diff = list1_[j] - cardata.GetStatus(car.drive_, i);
								if (diff == 0) {
									g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
								}
								else if (diff > 0) {
									g.SetColor(Graphics.GetColorOfRGB(0, 0, 255));
								}
								else {
									g.SetColor(Graphics.GetColorOfRGB(255, 0, 0));
								}
								if (diff > 0) {
									g.SetColor(Graphics.GetColorOfRGB(0, 0, 255));
									g.DrawString("+" + diff, bx + 5, liney);
									apdat_.resCom_.DrawSeb(g, bx + 35 + 5, liney - 1 + Graph.Easing(3, 0, 5, list2_[j], 80), 51, 0);
								}
								else if (diff < 0) {
									g.SetColor(Graphics.GetColorOfRGB(255, 0, 0));
									g.DrawString(java.lang.JString.ValueOf(diff), bx + 5, liney);
									apdat_.resCom_.DrawSeb(g, bx + 35, liney - 1 - Graph.Easing(3, 0, 5, list2_[j], 80), 51, 1);
								}
								// list2_[j] is the easing time for this row's arrow and grows by
								// one on every call while the row is revealed.
								list2_[j]++;
							}
						}
						liney += 13;
					}
				}
				else {
					// Rows past the end of list4_ still draw their boxes; continue skips only the
					// text, and the loop increment still adds 13 so spacing stays even.
					for (int j = -1; j < AppData.ClampMin(3, list4_.Length); j++, liney += 13) {
						g.SetColor(Graphics.GetColorOfRGB(153, 153, 153));
						if (j != -1) {
							g.DrawRect(32, liney, 79, 16);
						}
						g.DrawRect(32 + 79, liney, 97, 16);

						liney += 3;
						if (j == -1) {
							g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
							g.DrawString("性能発揮率", 111 + 50, liney, 2);
						}
						else {
							if (j >= list4_.Length) continue;
							// list4_[j] selects an entry of car.parts_ whose first element is the
							// index into partsData_.
							int[] pd = car.parts_[list4_[j]];
							data.PartsData partsdata = apdat_.partsData_[pd[0]];
							g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
							g.DrawString(partsdata.GetName(), 32 + 41, liney, 2);
							int bx = 32 + 79 + 4 + 30;
							g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
							g.DrawString(java.lang.JString.ValueOf(list1_[j]) + "%", bx, liney, 4);
							if (partsdata.highRecord_ > 0 && partsdata.highRecord_ < list1_[j]) {
								apdat_.resCom_.DrawSeb(g, 32 + 79 + 97 - 7, liney + 2, 64);
							}
							if (j < select_) {
								// The result is a percentage compared with 100: 112 shows "+12" in
								// blue, 95 shows "-5" in red.
								int diff = list1_[j] - 100;
								if (diff == 0) {
									g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
								}
								else if (diff > 0) {
									g.SetColor(Graphics.GetColorOfRGB(0, 0, 255));
								}
								else {
									g.SetColor(Graphics.GetColorOfRGB(255, 0, 0));
								}
								if (diff > 0) {
									g.SetColor(Graphics.GetColorOfRGB(0, 0, 255));
									g.DrawString("+" + diff, bx + 5, liney);
									apdat_.resCom_.DrawSeb(g, bx + 28 + 5, liney - 1 + Graph.Easing(3, 0, 5, list2_[j], 80), 51, 0);
								}
								else if (diff < 0) {
									g.SetColor(Graphics.GetColorOfRGB(255, 0, 0));
									g.DrawString(java.lang.JString.ValueOf(diff), bx + 5, liney);
									apdat_.resCom_.DrawSeb(g, bx + 28, liney - 1 - Graph.Easing(3, 0, 5, list2_[j], 80), 51, 1);
								}
								list2_[j]++;
							}
						}
					}
				}

				// 確定
				if (select_ >= list1_.Length) {
					apdat_.resCom_.seb[4].Draw(g, 203, wnd1[WNDRET_BOX_BOTTOM] + 3, apdat_.resCom_.img, -1);
				}
				surface.GameView.AddTouch(4);
			}

			// 改良完了
			else if (type_ == TYPE_TUNEUPD_PARTS || type_ == TYPE_TUNEUPD_MACHINE || type_ == TYPE_LEVELUP_MACHINE_PARTS) {
				if (apdat_.IsTopForm(this) == false) return;

				int cid;
				data.CarData base_cardata = null;
				data.PartsData base_partsdata = null;
				string name = string.Empty;
				// Each data_list row holds a label index at [0], the old value at [1] and the new
				// value at [2].
				int[][] data_list = null;
				int teamColor = apdat_.teamData_[0].color_;

				if (type_ == TYPE_LEVELUP_MACHINE_PARTS) {
					// For level-up, ids[0] == 0 selects car data ids[1] painted in team color
					// ids[2]; any other value selects part data ids[1]; arg1_ is the speaking
					// character and the rows come from ary2_.
					int[] ids = (int[])ary1_.FirstElement();
					cid = arg1_;
					if (ids[0] == 0) {
						base_cardata = apdat_.carData_[ids[1]];
						teamColor = ids[2];
					} else {
						base_partsdata = apdat_.partsData_[ids[1]];
					}
					name = "レベルアップ";
					data_list = (int[][])ary2_.FirstElement();
				} else {
					// For tuning, the speaker is the group's main talk character, arg2_ picks the
					// part or car data and the rows come from qlist1_.
					cid = apdat_.groups_[arg1_].GetMainTalkChara();

					if (type_ == TYPE_TUNEUPD_PARTS) {
						base_partsdata = apdat_.partsData_[arg2_];
					} else {
						base_cardata = apdat_.carData_[arg2_];
					}
					if (base_partsdata != null) {
						name = "パーツの改良結果";
					} else {
						name = "車種の改良結果";
					}
					data_list = qlist1_;
				}

				int[] wnd1 = DrawWindow(g, 203, 186, name, 8, 24, 21, 80, WNDFLAG_BOX);
				int liney = GetBoxHeaderY(wnd1[WNDRET_BOX_TOP]);
				g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
				if (base_partsdata != null) {
					g.DrawString(base_partsdata.GetName(base_partsdata.level_), 120, liney, 2);
				} else if (base_cardata != null) {
					g.DrawString(base_cardata.GetName(base_cardata.level_), 120, liney, 2);
				}

				int imageId = eventIds_[page_];

				// イベント絵
				resEvents_[imageId].seb[0].DrawFrame(
					g, wnd1[WNDRET_BOX_LEFT] + 4, wnd1[WNDRET_BOX_TOP] + 4,
					resEvents_[imageId].img, 0, -1	// 仮のフレーム
				);
				int pcy = wnd1[WNDRET_BOX_TOP] + 4 + 79;

				int pbody_frame = 0;

				resEvents_[imageId].DrawSeb(g, 120, pcy - 39, 1);	// 机の背景
				if (base_cardata != null) {
					apdat_.DrawCar(g, 120, pcy - 39 + 24, base_cardata, 4, teamColor, -1, pbody_frame);
				} else if (base_partsdata != null) {
					// A part has no car image, so a placeholder machine is drawn with the part's
					// type icon raised or lowered by half its type offset_.
					resEvents_[imageId].DrawSeb(g, 120, pcy - 39 + 24, 3);	// 仮のマシン
					apdat_.resCom_.DrawSeb(g, 120 - 8, pcy - 39 + 24 - 13 + base_partsdata.GetPartsType().offset_ / 2, 8, base_partsdata.GetTypeIcon(), 1);
				}

				// トークの話者
				// アニメーション
				int px = 133;
				int py = pcy - 10;
				int seb = 14;

				// Before frame 64 the figure alternates body frames 6 and 7, switching every
				// BODY_PARAMS[14][1] frames; at exactly 64 it shows sprite 10 frame 0, and
				// afterwards GetBodyFrame animates sprite 10 from frame_ - 64.
				if (frame_ < 64) {
					pbody_frame = 6 + frame_ / AppData.BODY_PARAMS[14][1] % 2;
				}
				else if (frame_ > 64) {
					seb = 10;
					pbody_frame = apdat_.GetBodyFrame(10, frame_ - 64);
				} else {
					seb = 10;
					pbody_frame = 0;
				}
				apdat_.DrawHuman(g, px, py, seb, pbody_frame, cid, 0, -1, apdat_.teamData_[0].color_);

				// パーツ改良用のエフェクト
				if (type_ == TYPE_LEVELUP_MACHINE_PARTS && frame_ >= 40) {
					pbody_frame = frame_ - 40;
					apdat_.resCom_.DrawSeb(g, 120, pcy - 30 - Graph.Easing(0, 25, 10, pbody_frame, 90), 56);
				}
				// From frame 24 the room effect sprite 32 plays at half speed and disappears once
				// its frames run out.
				if (frame_ >= 24) {
					pbody_frame = (frame_ - 24) / 2;
					if (pbody_frame < apdat_.resRoom_.seb[32].GetMaxFrame()) {
						apdat_.resRoom_.DrawSeb(g, 120, pcy - 22, 32, pbody_frame);
					}
				}

				liney = pcy + 7;

				if (data_list != null) {
					// Car rows use two columns; part rows use up to three, but four rows use a 2x2
					// grid, and three or fewer sit on one line moved 6 px lower.
					int yloop = 2;
					if (base_partsdata != null) {
						yloop = AppData.ClampMax(data_list.Length, 3);
						if (data_list.Length == 4) {
							yloop = 2;
						}
						if (data_list.Length <= 3) {
							liney += 6;
						}
					}
					for (int j = 0; j < data_list.Length; j++) {
						int[] pa = null;
						if (base_partsdata != null) {
							pa = apdat_.GetEvenlyDivisionArea(wnd1[WNDRET_BOX_LEFT] + 7, wnd1[WNDRET_BOX_RIGHT] - 7, 5, j % yloop, yloop);
						} else if (base_cardata != null) {
							pa = apdat_.GetEvenlyDivisionArea(wnd1[WNDRET_BOX_LEFT] + 30, wnd1[WNDRET_BOX_RIGHT] - 30, 10, j % yloop, yloop);
						}
						int y2 = liney + (j / yloop) * 17;
						// With five or more part rows the third item drops to the second line.
						// Example with five rows: items 0 and 1 sit on line one, items 2, 3 and 4
						// on line two in columns 2, 0 and 1.
						if (base_partsdata != null && j == (yloop - 1) && data_list.Length >= 5) {
							y2 += 17;
						}
						string pname = string.Empty;
						if (base_partsdata != null) {
							pname = data.PartsData.PERNAMES[data_list[j][0]];
						}
						else if (base_cardata != null) {
							pname = data.CarData.STATUSNAME2[data.CarData.TUNESTATUS[data_list[j][0]]];
						}
						g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
						g.DrawString(pname, pa[0], y2);
						// Values stay hidden until frame 24; only the labels show before then.
						if (frame_ < 24) continue;
						pbody_frame = frame_ - 24;
						int diff = data_list[j][2] - data_list[j][1];

						// With t = frame_ - 24, an unchanged value appears once t passes 39; a
						// changed one shows its difference for t below 10 and again between 20 and
						// 40, blinking off in between, then after 40 the new value slides up 12 px
						// into place.
						if (diff == 0) {
							if (pbody_frame > 39) {
								g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
								g.DrawString(java.lang.JString.ValueOf(data_list[j][2]), pa[1], y2, 4);
							}
						} else {
							if (pbody_frame < 4 + 6 || (4 + 6 + 10) < pbody_frame && pbody_frame < (4 + 6 + 10 + 20)) {

								if (diff < 0) {
									g.SetColor(Graphics.GetColorOfRGB(255, 0, 0));
									g.DrawString(java.lang.JString.ValueOf(diff), pa[1], y2, 4);
								}
								else if (diff > 0) {
									g.SetColor(Graphics.GetColorOfRGB(0, 0, 255));
									g.DrawString("+" + diff, pa[1], y2, 4);
								}
							}
							if ((4 + 6 + 10 + 20) < pbody_frame) {
								// The clip limits the sliding number to its 12 px row, and PopClip
								// must match ClipRect on every pass.
								g.ClipRect(0, y2, 240, 12, true);
								g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
								if (diff < 0) {
									g.SetColor(Graphics.GetColorOfRGB(255, 0, 0));
								}
								else if (diff > 0) {
									g.SetColor(Graphics.GetColorOfRGB(0, 0, 255));
								}
								g.DrawString(
									java.lang.JString.ValueOf(data_list[j][2]), pa[1], y2 + Graph.Easing(12, 0, 12, pbody_frame - (4 + 6 + 10 + 20), 0), 4
								);
								g.PopClip();
							}
						}
					}

					liney = GetBoxFooterY(wnd1[WNDRET_BOX_BOTTOM]);
					// The summary message and confirm icon appear only when mode_ is 1.
					if (mode_ == 1) {
						g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
						// 追加改良の合計確認
						if (type_ == TYPE_TUNEUPD_PARTS) {
							// Sums the bonus array of the latest tune, index tuneCount_ - 1, so at
							// least one tune must be recorded; a positive sum selects the stronger
							// message.
							int sum = 0;
							for (int pj = 0; pj < base_partsdata.tuneBonus_[base_partsdata.tuneCount_ - 1].Length; pj++) {
								sum += base_partsdata.tuneBonus_[base_partsdata.tuneCount_ - 1][pj];
							}
							if (sum > 0) {
								g.DrawString("性能が大きく向上しました!!", 120, liney, 2);
							}
							else {
								g.DrawString("性能が向上しました!!", 120, liney, 2);
							}
						}
						else if (type_ == TYPE_TUNEUPD_MACHINE) {
							if (base_cardata.tuneBonus_ > 0) {
								// arg3_ indexes TUNESTATUS to name the improved stat in the
								// message.
								g.DrawString(LT("<0>が大きく向上しました!!", LT(data.CarData.STATUSNAME2[data.CarData.TUNESTATUS[arg3_]])), 120, liney, 2);
							}
							else {
								g.DrawString(LT("<0>が向上しました!!", LT(data.CarData.STATUSNAME2[data.CarData.TUNESTATUS[arg3_]])), 120, liney, 2);
							}
						}
						else if (type_ == TYPE_LEVELUP_MACHINE_PARTS) {
							string cname = string.Empty;
							bool prog_max = false;
							if (base_partsdata != null) {
								cname = base_partsdata.name_;
								// Reaching levelMax_ replaces the level-up message with the
								// maximum-level message.
								if (base_partsdata.level_ >= base_partsdata.levelMax_) {
									prog_max = true;
								}
							} else {
								cname = base_cardata.name_;
								if (base_cardata.level_ >= base_cardata.levelMax_) {
									prog_max = true;
								}
							}
							if (prog_max) {
								g.DrawString("最大レベルに達しました!!", 120, liney, 2);
							} else {
								g.DrawString(LT("<0> がﾚﾍﾞﾙｱｯﾌﾟ!!", LT(cname)), 120, liney, 2);
							}
						}
						apdat_.resCom_.seb[4].Draw(g, wnd1[WNDRET_BOX_RIGHT] - 5, wnd1[WNDRET_BOTTOM] - 5, apdat_.resCom_.img, -1);
					}
				}
				surface.GameView.AddTouch(4);
			}
			// 分析
			else if (type_ == TYPE_ANALYSIS) {
				if (apdat_.IsTopForm(this) == false) return;

				game.Car car = apdat_.garage_[arg1_];
				int[] wnd1 = DrawWindow(g, 203, 186, "車の分解", 8, 24, 8, 80, WNDFLAG_BOX);
				int liney = GetBoxHeaderY(wnd1[WNDRET_BOX_TOP]);
				g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
				g.DrawString(car.name_, 120, liney, 2);

				int imageId = eventIds_[page_];

				// イベント絵
				resEvents_[imageId].seb[0].DrawFrame(
					g, wnd1[WNDRET_BOX_LEFT] + 4, wnd1[WNDRET_BOX_TOP] + 4,
					resEvents_[imageId].img, 0, -1
				);
				int pcy = wnd1[WNDRET_BOX_TOP] + 4 + 79;
				int pbody_frame = 0;

				resEvents_[imageId].DrawSeb(g, 120, pcy - 39, 1);	// 机の背景

				// The car is drawn until frame 50, then the disassembly sprite 54 plays at half
				// speed until its frames run out.
				if (frame_ < 50) {
					apdat_.DrawCar(g, 120, pcy - 39 + 24, car.GetData(), 4, car.color_, -1, pbody_frame);
				} else {
					pbody_frame = (frame_ - 50) / 2;
					if (pbody_frame < apdat_.resCom_.seb[54].GetMaxFrame()) {
						apdat_.resCom_.DrawSeb(g, 120, pcy - 39 + 24 - 12, 54, pbody_frame);
					}
				}

				// パーセント
				if (frame_ >= 58) {
					pbody_frame = frame_ - 58;
					int ay;
					int py = pcy - 30;
					if (pbody_frame < 7) {
						py += Graph.Easing(0, -25, 10, 3 + pbody_frame, 80);
					} else {
						py += Graph.Easing(-25, 0, 10, pbody_frame - 7, -80);
					}
					ay = Graph.Easing(0, value1_, 17, pbody_frame, 0);

					apdat_.resCom_.DrawSeb(g, 120 - 17, py, 45);
					apdat_.DrawNumImage(g, 44, ay, 120 + 3, py + 2, 2);
				}

				// トークの話者
				// アニメーション
				if (list1_.Length > 0) {
					// list1_[0] is the character shown working on the car.
					int pseb = list1_[0];
					int px = 133;
					int py = pcy - 10;
					int seb = 14;

					// Frames 0 to 19 alternate body frames 6 and 7 every 5 frames at x 133; frames
					// 20 to 39 move 29 px left and 4 down with frames 0 and 1; later the figure
					// stands 38 px left, still through frame 64 and animated after it.
					if (frame_ < 40) {
						if (frame_ < (40 / 2)) {
							pbody_frame = 6 + frame_ / 5 % 2;
						} else {
							px -= 29;
							py += 4;
							pbody_frame = 0 + frame_ / 5 % 2;
						}
					}
					else if (frame_ > 64) {
						seb = 10;
						pbody_frame = apdat_.GetBodyFrame(10, frame_ - 64);
						px -= 38;
						py += 6;
					} else {
						seb = 10;
						pbody_frame = 0;
						px -= 38;
						py += 6;
					}
					apdat_.DrawHuman(g, px, py, seb, pbody_frame, pseb, 8, -1, apdat_.teamData_[0].color_);
				}

				liney = pcy + 14;

				// The message is uncovered 3 px per frame after frame 75, capped at 32: frame 80
				// shows 15 px and frame 86 reaches the full 32.
				int mx = AppData.ClampMax((frame_ - 75) * 3, 32);
				if (mx > 0) {
					g.SetClip(0, liney, 240, mx);
					TextLayout.Draw(g, LT("研究ﾃﾞｰﾀを<0>手に入れました", value1_), wnd1[WNDRET_BOX_LEFT] + 5, liney, wnd1[WNDRET_BOX_RIGHT] - wnd1[WNDRET_BOX_LEFT] - 10, 28, Graphics.GetColorOfRGB(30, 30, 30), 4, 2);
					g.ClearClip();
				}
				// The analyzing text shows only before frame 45.
				if (frame_ < 45) {
					g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
					g.DrawString("分析中…", 120, liney + 6, 2);
				}

				liney = GetBoxFooterY(wnd1[WNDRET_BOX_BOTTOM]);
				if (mode_ == 1) {
					apdat_.resCom_.seb[4].Draw(g, wnd1[WNDRET_BOX_RIGHT] - 5, wnd1[WNDRET_BOTTOM] - 5, apdat_.resCom_.img, -1);
				}
				surface.GameView.AddTouch(4);
			}
			// ペイント
			else if (type_ == TYPE_PAINT) {
				game.Car car = apdat_.garage_[arg1_];
				// page_ and list1_.Length drive the window's paging; each list1_ entry is a color
				// id previewed on the car.
				int[] wnd1 = DrawWindow(g, 154, 138, "ペイント", 8, 8, 21, 60, WNDFLAG_BOX, page_, list1_.Length);

				int px = wnd1[WNDRET_BOX_LEFT] + 10;
				int liney = GetBoxHeaderY(wnd1[WNDRET_BOX_TOP]);

				liney = wnd1[WNDRET_BOX_TOP] + 10;
				// The preview animates from loopCounter_ and keeps the car's current tires.
				apdat_.DrawCar(g, 120, liney + 35, car.GetData(), 2, list1_[page_], -1, loopCounter_, car.GetTire());

				liney = wnd1[WNDRET_BOX_BOTTOM] - 18 - 16;
				g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
				g.DrawString(AppData.TEAMCOLOR_NAME[list1_[page_]], 120, liney, 2);
				liney += 16;
				g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
				g.DrawString("費用", 115, liney, 4);

				int cost = AppData.TEAMCOLOR_COST[list1_[page_]];
				g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
				// The current color shows "----" instead of a price; a price higher than
				// save_.lngs[0] is drawn in red.
				if (car.color_ == list1_[page_]) {
					g.DrawString("----", 125, liney);
				} else {
					if (cost > apdat_.save_.lngs[0])
						g.SetColor(Graphics.GetColorOfRGB(255, 0, 0));
					g.DrawString(YEN("万", cost), 125, liney);
				}

				liney = GetBoxFooterY(wnd1[WNDRET_BOX_BOTTOM]);
				g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
				g.DrawString("タッチでﾍﾟｲﾝﾄします", 120, liney, 2);

				surface.GameView.AddTouch(4, TouchOption.Create(2));
			} else {
				// Every type not handled above is drawn by DrawOfficeAndTuning.
				DrawOfficeAndTuning(g);
			}
		}
	}
}
