/*
 * Runs one update of a SubForm's input handling, choosing behaviour by type_. Menu types share one
 * pattern: first read the result of a child form kept in dialog_, then call FrameMenu, which
 * returns null until an item is chosen and otherwise a pair of menu id and state. A choice either
 * pushes a child SubForm or dialog and returns, or pushes a screen and falls through to
 * apdat_.RemoveAllMenuForms. Screen types such as talk, event, setup, config, manual and save step
 * their own counters (page_, frame_, mode_, saveState_) and pop when done, leaving their answer in
 * result_ for the parent. Types not matched here go to UpdateScreens.
 */
namespace form {

using System;
using java.lang;
using java.util;
using kairo.common.cfg;
using kairo.unity.form;
using kairo.unity.ui;
using kairo.unity.util;
using main;

public partial class SubForm : MyFormBase {
	
		/// <summary>
		/// Returns the bool from whichever Push, Pop, RemoveAllMenuForms or ChangeCurrentForm call
		/// ended the update, or true when the update ends without one.
		/// </summary>
		private bool _update() {
		
			// In dialog-style forms, left and right cycle select_ over selectButtons_. Select
			// stores the button index in result_ before popping, so the parent can read which
			// button was chosen.
			if (type_ == TYPE_DIALOG || type_ == TYPE_NO_MYMENU) {
				if (canvas_.CheckKeyRepeat(KEYBIT_RIGHT)) {
					select_ = (select_ + 1) % selectButtons_.Length;
				}
				else if (canvas_.CheckKeyRepeat(KEYBIT_LEFT)) {
					// Length is added before subtracting because C# % keeps the sign of a negative
					// left operand. With 3 buttons and select_ 0 this gives (0+3-1)%3 = 2, not -1.
					select_ = (select_ + selectButtons_.Length - 1) % selectButtons_.Length;
				}
				else if (canvas_.CheckKeyPulse(KEYBIT_SELECT) || (Config.DEBUG_CMD && canvas_.CheckKeyState(64))) {
					result_ = select_;
					formMan_.Pop();
					// For TYPE_NO_MYMENU, choosing button 0 also opens the site URL after the form
					// is popped.
					if (type_ == TYPE_NO_MYMENU && result_ == 0) {
						Canvas.OpenBrowser(GameDefines.URL_SITE);	
					}
				}
				else {
					// Soft label 3 closes the form without touching result_, so the parent sees
					// whatever result_ already held.
					if (apdat_.IsPushSoftLabel(3)) {
						formMan_.Pop();
					}	
				}
			}
			else if(type_ == TYPE_MAIN_MENU) {
				
				// dialog_ is a form this menu pushed earlier. Its result_ is read once and the
				// reference is cleared; a result of -1 closes every menu form.
				if (dialog_ != null) {
					int dialog_result2 = dialog_.result_;
					dialog_ = null;
					if (dialog_result2 == -1) {
						return apdat_.RemoveAllMenuForms();
					}
				}
				// In every branch below, state 0 is treated as "not available" and answered with a
				// message dialog instead of opening the screen.
				int[] result2 = FrameMenu();
				if (result2 != null) {
					int menuId = result2[0];
					int state = result2[1];
					if (menuId == MENU_RACE) {
					}
					else if (menuId == MENU_PROGRAM) {
						// MENU_PROGRAM only pops this form and does not call RemoveAllMenuForms.
						return base.Pop();
					}
					else if (menuId == MENU_RANK) {
						SubForm sf = new SubForm(TYPE_RANK);
						base.Push(sf);
					}
					else if (menuId == MENU_OFFICE) {
						// Submenus open at an offset: x is shifted by the constant TYPE_RECONTRACT
						// and y by 23 per selected row, so select_ 2 gives y_ + 46. Returning here
						// keeps the main menu open beneath the submenu.
						return base.Push(new SubForm(TYPE_OFFICE_MENU, x_ + TYPE_RECONTRACT, y_ + 23 * select_));
					}
					else if (menuId == MENU_ENTRY) {
					
						if (state == 0) {
							return base.Push(MakeDialog("開催予定のレースが\nありません"));
						}
						
						// Sums entryCount_ over all entries. The car checks below run only when
						// nothing has been entered anywhere.
						int sum = 0;
						for (int i = 0; i < apdat_.entryData_.Length; i++) {
							sum += apdat_.entryData_[i].entryCount_;
						}
						if (sum == 0) {
							//車を１台も持っていないかワークをしている場合は
							//車追加に誘導する
							int count1 = 0;
							int count2 = 0;
							for (int i = 0; i < apdat_.garage_.Length; i++) {
								if (apdat_.garage_[i] == null) {
									continue;
								}
								if (apdat_.garage_[i].state_ == 0) {
									count2++;
								}
								count1++;
							}
							// With no car at all, event 221 runs, the garage is pushed and the
							// menus close. With cars but none in state 0, event 222 runs and the
							// menu stays open.
							if (count1 == 0) {
								apdat_.ExecEvent(221, null, null);
								SubForm f = new SubForm(TYPE_GARAGE);
								base.Push(f);		
								return apdat_.RemoveAllMenuForms();
							}
							else if (count2 == 0) {
								apdat_.ExecEvent(222, null, null);
								return true;
							}
						}
						// When bit 1 of save int 6 is set, the entry submenu is offered instead of
						// going straight to a race list.
						if (BitUtil.Check(apdat_.save_.ints[6], 1)) {
							return base.Push(new SubForm(TYPE_ENTRY_MENU, x_ + TYPE_RECONTRACT, y_ + 23 * select_));
						}
						// When save int 23 is -1, a free-race list is built. Otherwise the room
						// form's ProgramMode is used.
						if (apdat_.save_.ints[23] == -1) {
							Vector list1 = new Vector();
							for (int i = 0; i < apdat_.entryData_.Length; i++) {
								data.EntryData ed = apdat_.entryData_[i];
								// Keeps only entries that are found, have no weeks left to wait,
								// and are free races. It stores their indexes, not the entries
								// themselves.
								if (ed.state_ == data.EntryData.STATE_FINDED && ed.appearWeeksWait_ == 0 && ed.type_ == data.EntryData.TYPE_FREE) {
									list1.AddElement(new JInteger(i));
								}
							}
							SubForm sf = new SubForm(TYPE_ENTRY_RACE);
							sf.list1_ = apdat_.IntegerVectorToIntAry(list1);
							base.Push(sf);
						}
						else {
							apdat_.frmRoom_.ProgramMode();
						}
					}
					else if (menuId == MENU_LAB) {
						
						if (state == 0) {
							return base.Push(MakeDialog("研究出来る物がありません"));
						}
						SubForm sf = new SubForm(TYPE_LABORATORY);
						base.Push(sf);
					}
					else if (menuId == MENU_TUNE) {	
						return base.Push(new SubForm(TYPE_TUNE_MENU, x_ + TYPE_RECONTRACT, y_ + 23 * select_));
					}
					else if (menuId == MENU_MACHINE) {
						SubForm sf = new SubForm(TYPE_GARAGE);
						base.Push(sf);	
					}
					else if (menuId == MENU_TALENT) {
						return base.Push(new SubForm(TYPE_TALENT_MENU, x_ + TYPE_RECONTRACT, y_ + 23 * select_));
					}
					else if (menuId == MENU_SYSTEM) {
						return base.Push(new SubForm(TYPE_SYSTEM_MENU, x_ + TYPE_RECONTRACT, y_ + 23 * select_));
					}
					// Every branch that pushed a screen without returning ends here, so the pushed
					// screen is followed by closing the menu forms.
					return apdat_.RemoveAllMenuForms();
				}
				// Soft label 7 opens the save screen straight from the main menu, even though no
				// item has been chosen.
				if (apdat_.IsPushSoftLabel(7)) {
					base.Push(new SubForm(TYPE_SAVE));
					return apdat_.RemoveAllMenuForms();
				}
			}
			
			else if (type_ == TYPE_RACE_MENU) {
				//「終わらせる」のダイアログの結果確認
				if (dialog_ != null) {
					// dialog_ here is the retire confirmation pushed below. Result 0 ends the race
					// through Goal(true) and closes this menu; any other result only clears
					// dialog_.
					if (dialog_.result_ == 0) {
						apdat_.frmRace_.Goal(true);
						return base.Pop();
					}
					dialog_ = null;
				}
				
				int[] result2 = FrameMenu();
				if (result2 != null) {
					int menuId = result2[0];
					int state = result2[1];
					if (menuId == MENU_CONFIG) {
						base.Push(new SubForm(TYPE_CONFIG));
					}
					else if (menuId == MENU_TUTORIAL) {
						base.Push(new SubForm(TYPE_MANUAL));
					}
					else if (menuId == MENU_RETIRE) {
						// The dialog is kept in dialog_ so the next update can read its result_.
						dialog_ = MakeDialog("レースを棄権します", BUTTONSTR_HAI_IIE, 1);
						return base.Push(dialog_);
					}
					return apdat_.RemoveAllMenuForms();	
				}
			}
			
			
			else if(type_ == TYPE_OFFICE_MENU) {
			   int[] result2 = FrameMenu();
				if (result2 != null) {
					int menuId = result2[0];
					int state = result2[1];
					if (menuId == MENU_SPONSOR) {
						base.Push(new SubForm(TYPE_SPONSOR_SPACE));
					}
					else if (menuId == MENU_MEMBERLIST) {
						SubForm sf = new SubForm(TYPE_MEMBERLIST);
						// arg1_ is -1 when the member list is opened from the office menu. The
						// talent menu also sets arg2_ to choose its mode.
						sf.arg1_ = -1;
						base.Push(sf);
					}
					else if (menuId == MENU_BALANCE_SHEET) {
						base.Push(new SubForm(TYPE_REPORT));
					}
					else if (menuId == MENU_TEAM_INFO) {
						base.Push(new SubForm(TYPE_TEAMINFO));
					}
					return apdat_.RemoveAllMenuForms();
			   }
			}
			
			else if(type_ == TYPE_TUNE_MENU) {
				int[] result2 = FrameMenu();
				if (result2 != null) {
					int menuId = result2[0];
					int state = result2[1];
					if (menuId == MENU_CARTUNE) {
						SubForm sf = new SubForm(TYPE_TUNE_MACHINE_LIST);
						base.Push(sf);
					}
					else if (menuId == MENU_TUNEUP) {
						SubForm sf = new SubForm(TYPE_TUNE_PARTS_LIST);
						base.Push(sf);
					}

					return apdat_.RemoveAllMenuForms();
			   }
			}
			
			else if (type_ == TYPE_SYSTEM_MENU) {
				// A confirmed dialog whose dialogId_ is 99 opens the site URL. Any other confirmed
				// dialog, such as the exit confirmation pushed below, removes all forms.
				if (dialog_ != null) {
					if (dialog_.result_ == 0) {
						if (dialog_.dialogId_ == 99) {
							// dialog_ is cleared first, so after opening the browser the menu
							// keeps running and goes on to FrameMenu in the same update.
							dialog_ = null;
							Canvas.OpenBrowser(GameDefines.URL_SITE);
						}
						else {
							return formMan_.RemoveAllForms();
						}
					}
					dialog_ = null;
				}
				int[] result2 = FrameMenu();
				if (result2 != null) {
					int menuId = result2[0];
					int state = result2[1];
					if (menuId == MENU_SAVE) {
						base.Push(new SubForm(TYPE_SAVE));
					}
					else if (menuId == MENU_CONFIG) {
						base.Push(new SubForm(TYPE_CONFIG));
					}
					else if (menuId == MENU_TUTORIAL) {
						base.Push(new SubForm(TYPE_MANUAL));
					}
					else if (menuId == MENU_RANKING) {
						// In trial builds the ranking item shows a talk form instead of RankForm.
						if (Config.TRIAL_VERSION) {
							return base.Push(MakeTalkForm(0, "ハイスコアは正式版でご利用頂けます!!", null));
						}
						// The static CALL_FORM is set to 1 before the RankForm is constructed.
						RankForm.CALL_FORM = 1;
						base.Push(new RankForm());	
					}
					else if (menuId == MENU_EXIT) {
						// When B_NeedCallSDKQuit is set, exit is handed to the SDK quit call and
						// no confirmation dialog is shown.
						if (GameDefines.B_NeedCallSDKQuit) {
							TalkingDataGA.DoSDKCallQuit();
							return true;
						}
						dialog_ = MakeDialog("ゲームを終了します", BUTTONSTR_HAI_IIE, 1);
						return base.Push(dialog_);
					}
					else if (menuId == MENU_TITLE) {
						// Returning to the title replaces the current form with the title form
						// instead of pushing it.
						return formMan_.ChangeCurrentForm(apdat_.frmTitle_, false);
					}
					return apdat_.RemoveAllMenuForms();
				}
				else if (apdat_.IsPushSoftLabel(11)) {
				
					Canvas.OpenBrowser(GameDefines.URL_SITE);
					return true;
				}
			}

				else if (type_ == TYPE_MEMBER_MENU) {
				// value1_ is the index of the character this menu was opened for. Any dialog
				// result pops the form. On confirmation, a character who belongs to a group is
				// laid off, their index goes into save int 8, event 124 runs and the group's room
				// objects are reset; result_ 0 then tells the parent the action went through.
				if (dialog_ != null) {
					if (dialog_.result_ == 0) {
						int group = apdat_.characters_[value1_].GetGroup();
						if (group != -1) {
							apdat_.groups_[group].Layoff(apdat_.characters_[value1_]);
							apdat_.save_.ints[8] = value1_;
							apdat_.ExecEvent(124, null, null);
							apdat_.ResetRoomObjects(group);
						}
						result_ = 0;
					}
					return base.Pop();
				}
				int[] result2 = FrameMenu();
				if (result2 != null) {
					int menuId = result2[0];
					int state = result2[1];
					if (menuId == MENU_DISMISSAL) {
						// The dialog is stored so the next update takes the dismissal branch
						// above.
						dialog_ = MakeDialog(LT("<0>さんを\n解雇します", apdat_.characters_[value1_].name_), BUTTONSTR_HAI_IIE);
						return base.Push(dialog_);
					}
					else if (menuId == MENU_REPLACE && state == 0) {
						return base.Push(MakeDialog("配属先が他にありません"));
					}
					return apdat_.RemoveAllMenuForms();
				}	
			}
			
			else if (type_ == TYPE_MACINE_MENU) {
				int[] result2 = FrameMenu();
				if (result2 != null) {
					int menuId = result2[0];
					int state = result2[1];
					if (menuId == MENU_DEVCAR) {
						if (state == 0) {
							return base.Push(MakeDialog("ガレージに空きがありません"));
						}
						// The new form gets this form's garage_, so the car is developed for the
						// same slot.
						SubForm sf = new SubForm(TYPE_CREATE_CAR);
						sf.garage_ = garage_;					
						return base.Push(sf);
					}
					else if (menuId == MENU_GARAGE) {	
						SubForm sf = new SubForm(TYPE_GARAGE);
						base.Push(sf);
					}
					return apdat_.RemoveAllMenuForms();
				}
			}
			else if (type_ == TYPE_TALENT_MENU) {
				int[] result2 = FrameMenu();
				if (result2 != null) {
					int menuId = result2[0];
					int state = result2[1];
					if (menuId == MENU_TRAINING) {
						if (state == 0) {
							return base.Push(MakeDialog("訓練可能なﾄﾞﾗｲﾊﾞｰがいません"));
						}
						SubForm sf = new SubForm(TYPE_MEMBER);
						Vector li = new Vector();
						// Only groups with an assigned driver (driver_ other than -1) add that
						// driver to the training list.
						for (int i = 0; i < apdat_.groups_.Length; i++) {
							if (apdat_.groups_[i].driver_ != -1) {
								li.AddElement(new JInteger(apdat_.groups_[i].driver_));
							}
						}
						sf.list1_ = apdat_.IntegerVectorToIntAry(li);
						base.Push(sf);
					}
					else if (menuId == MENU_LEVELUP) {
						if (state == 0) {
							return base.Push(MakeDialog("ﾚﾍﾞﾙｱｯﾌﾟ可能なﾒｶﾆｯｸがいません"));
						}
						// arg2_ selects the member list's mode: 1 for the level-up list here and 2
						// for the dismissal list below. Recruiting passes value1_ -1 to the offer
						// list.
						SubForm sf = new SubForm(TYPE_MEMBERLIST);
						sf.arg1_ = -1;
						sf.arg2_ = 1;
						base.Push(sf);
					}
					else if (menuId == MENU_RECRUIT) {
						SubForm sf = new SubForm(TYPE_OFFERLIST);
						sf.value1_ = -1;
						base.Push(sf);
					}
					else if (menuId == MENU_DISMISSAL) {
						if (state == 0) {
							return base.Push(MakeDialog("１人も雇っていません"));
						}
						SubForm sf = new SubForm(TYPE_MEMBERLIST);
						sf.arg1_ = -1;
						sf.arg2_ = 2;
						base.Push(sf);
					}
					return apdat_.RemoveAllMenuForms();
				}
			}
			
			else if (type_ == TYPE_ENTRY_MENU) {
				
				int[] result2 = FrameMenu();
				if (result2 != null) {
					int menuId = result2[0];
					int state = result2[1];
					// entryType stays -1 unless grand prix or grass race was chosen. Program and
					// rank act on their own and skip the list building.
					int entryType = -1;
					if (menuId == MENU_PROGRAM) {
						apdat_.frmRoom_.ProgramMode();
					}
					else if (menuId == MENU_RANK) {
						SubForm sf = new SubForm(TYPE_RANK);
						base.Push(sf);
					}
					else if (menuId == MENU_GRANDPRIX) {
						if (state == 0) {
							return base.Push(MakeDialog("開催予定のグランプリが\nありません"));
						}
						entryType = data.EntryData.TYPE_GRANDPRIX;
					}
					else if (menuId == MENU_GRASSRACE) {
						if (state == 0) {
							return base.Push(MakeDialog("開催予定の草レースが\nありません"));
						}
						entryType = data.EntryData.TYPE_FREE;
					}
					
					if (entryType != -1) {
						Vector list1 = new Vector();
						// Uses the same filter as the main menu's free-race list, with the chosen
						// entryType in place of TYPE_FREE.
						for (int i = 0; i < apdat_.entryData_.Length; i++) {
							data.EntryData ed = apdat_.entryData_[i];
							if (ed.state_ == data.EntryData.STATE_FINDED && ed.appearWeeksWait_ == 0 && ed.type_ == entryType) {
								list1.AddElement(new JInteger(i));
							}
						}
						SubForm sf = null;
						// Free races open the race entry form; grand prix uses its own entry form.
						if (entryType == data.EntryData.TYPE_FREE) {
							sf = new SubForm(TYPE_ENTRY_RACE);
						}
						else {
							sf = new SubForm(TYPE_ENTRY_GRANDPRIX);
						}
						sf.list1_ = apdat_.IntegerVectorToIntAry(list1);
						base.Push(sf);
					}
					return apdat_.RemoveAllMenuForms();
				}
			}
			
			
			else if (type_ == TYPE_TEAMINFO) {
				if (canvas_.CheckKeyRepeat(KEYBIT_LEFT)) {
					// Team info has exactly two pages, and left and right both wrap: from page 0,
					// left gives (0-1+2)%2 = 1.
					page_ = (page_ - 1 + 2) % 2;
				}
				if (canvas_.CheckKeyRepeat(KEYBIT_RIGHT)) {
					page_ = (page_ + 1 + 2) % 2;
				}
				if (apdat_.IsPushSoftLabel(3)) {
					return base.Pop();
				}
			}
			
			else if (type_ == TYPE_SAVE_MENU) {
				// result_ was already set to 1 or 2 when the confirmation was pushed, so a
				// confirmed dialog pops with that action code. A declined dialog only clears
				// dialog_.
				if (dialog_ != null) {
					if (dialog_.result_ == 0) {
						return base.Pop();
					}
					dialog_ = null;
				}
				
				int[] result2 = FrameMenu();
				if (result2 != null) {
					int menuId = result2[0];
					int state = result2[1];
					// result_ 0 returns to the game; 1 (new game) and 2 (delete) must be confirmed
					// first.
					if (menuId == MENU_CONTINUE) {//「戻る」
						result_ = 0;
						return base.Pop();
					}
					else if (menuId == MENU_NEWGAME) {
						result_ = 1;
						dialog_ = MakeDialog("今のセーブデータに\n上書きされます", BUTTONSTR_HAI_IIE, 1);
						return base.Push(dialog_);
					}
					else if (menuId == MENU_DELETE) {//消去
						result_ = 2;
						dialog_ = MakeDialog("今のセーブデータは\n消えてしまいます", BUTTONSTR_HAI_IIE, 1);
						return base.Push(dialog_);
					}
				}
			}
			
			else if (type_ == TYPE_TAKECARS) {
				if (canvas_.CheckKeyRepeat(KEYBIT_LEFT)) {
					// page_ is an index into list1_, which must not be empty: with Length 0 the
					// modulo throws DivideByZeroException.
					page_ = (page_ - 1 + list1_.Length) % list1_.Length;
				}
				else if (canvas_.CheckKeyRepeat(KEYBIT_RIGHT)) {
					page_ = (page_ + 1 + list1_.Length) % list1_.Length;
				}
				if (canvas_.CheckKeyPulse(KEYBIT_SELECT)) {
					// Select returns the chosen list value in result_. Soft label 3 pops without
					// setting it, and soft label 13 returns -99.
					result_ = list1_[page_];
					return base.Pop();
				}
				if (apdat_.IsPushSoftLabel(3)) {
					return base.Pop();
				}
				if (apdat_.IsPushSoftLabel(13)) {
					result_ = -99;
					return base.Pop();
				}
			}
			
			
			
			
			else if (type_ == TYPE_TALK) {
				//イベント画面
				textLay_.Frame();
				
				apdat_.resCom_.seb[4].Frame();
				
				if (canvas_.CheckKeyPulse(KEYBIT_SELECT) || (Config.DEBUG_CMD && canvas_.CheckKeyState(64))) {
					// If the current text has finished, select moves to the next page or the next
					// talk record. Otherwise it calls Flush on the text layout.
					if (textLay_.IsEnd()) {
						textIdx_++;
						if (textIdx_ < textAry_.Length) {
							textLay_.SetText(textAry_[textIdx_]);
						}
						else {
							//次イベント読み込み
							if (nextIndex_ == -1) {
								return base.Pop();
							}
							// A talk record is tab-separated: field 0 is a character index, field
							// 1 the next record index (-1 means stop), and every later field is
							// one text page. For example "3\t-1\tA\tB" shows character 3 with
							// pages A and B and then ends. A record needs at least three fields,
							// because textAry_[0] is read.
							string text = AppData.talks_[nextIndex_];
							if (talkArg_ != null) {
								text = apdat_.Replace(text, talkArg_);
							}
							string[] ss = StringUtil.Split(text, "\t");
							int chara3 = JInteger.ParseInt(ss[0]);
							// A character index of -1 falls back to save int 8, and then to 0 if
							// that is also -1.
							if (chara3 == -1) {
								chara3 = apdat_.save_.ints[8];
							}
							if (chara3 == -1) {
								chara3 = 0;
							}
							humanCharaIndex_ = chara3;
							nextIndex_ = JInteger.ParseInt(ss[1]);
							textAry_ = new string[ss.Length - 2];
							JSystem.Arraycopy(ss, 2, textAry_, 0, ss.Length - 2);
							textIdx_ = 0;
							textLay_.SetText(textAry_[textIdx_]);
						}
					}
					else {
						textLay_.Flush();
					}
				}
			}
			else if (type_ == TYPE_TAKEPARTS) {
				// qlist1_ holds one array of item values per page, and list3_ keeps each page's
				// cursor through ScrollControl with 5 as its second argument.
				list3_[page_] = ScrollControl(qlist1_[page_].Length, 5, list3_[page_]);
				int oldPage = page_;
				if (canvas_.CheckKeyRepeat(KEYBIT_LEFT)) {
					page_ = (page_ - 1 + qlist1_.Length) % qlist1_.Length;
				}
				else if (canvas_.CheckKeyRepeat(KEYBIT_RIGHT)) {
					page_ = (page_ + 1 + qlist1_.Length) % qlist1_.Length;
				}
				// list4_ stores scrollValue_ for each page, so switching pages saves the old
				// page's scroll position and restores the new one's.
				if (page_ != oldPage) {
					list4_[oldPage] = scrollValue_;
					scrollValue_ = list4_[page_];
				}
				
				if (canvas_.CheckKeyPulse(KEYBIT_SELECT)) {
					result_ = qlist1_[page_][list3_[page_]];
					return base.Pop();
				}
				if (apdat_.IsPushSoftLabel(3)) {
					return base.Pop();
				}
				if (apdat_.IsPushSoftLabel(13)) {
					result_ = -99;
					return base.Pop();
				}
			}
			else if (type_ == TYPE_CREATE_CAR) {  
				// dialog_ is the group picker pushed in mode 3, and a result other than -1 is the
				// chosen group index. The cost comes from GetStatus(drive id, 14). It is reported,
				// subtracted from money, and development is started in garage_ for that group.
				// Event 198 runs only the first time.
				if (dialog_ != null) {
					if (dialog_.result_ != -1) {
						data.CarData carData = apdat_.carData_[list1_[list3_[0]]];
						data.DriveData driveData = apdat_.driveData_[list2_[list3_[1]]];
						int no = dialog_.result_;
						int val = carData.GetStatus(driveData.id_, 14);
						apdat_.AddReport(1, 4, val);
						apdat_.SubMoney(val);
						// The group's main talk character goes into save int 8 before event 122
						// runs.
						apdat_.save_.ints[8] = apdat_.groups_[no].GetMainTalkChara();
						apdat_.ExecEvent(122, null, null);
						apdat_.StartDevelopCar(garage_, no, carData.id_, driveData.id_);
						if (!apdat_.CheckAlreadyEvent(198)) {
							apdat_.ExecEvent(198, null, null);
						}
						result_ = 0;
						return base.Pop();
					}
					dialog_ = null;
				}
				// mode_ steps through the flow: 0 runs the intro events, 1 picks a car, 2 runs the
				// drive-type events, 3 picks a drive type. Events 195 and 209 are used only while
				// neither has run yet; otherwise event 119 runs.
				if (mode_ == 0) {
					mode_++;
					if (!apdat_.CheckAlreadyEvent(195) && !apdat_.CheckAlreadyEvent(209)) {
						if (list1_.Length == 1) {
							apdat_.ExecEvent(195, LT(apdat_.carData_[list1_[0]].name_), null);
						}
						else {
							apdat_.ExecEvent(209, null, null);
						}
					}
					else {
						apdat_.ExecEvent(119, null, null);
					}
				}
				else if (mode_ == 1) {
					if (canvas_.CheckKeyRepeat(KEYBIT_LEFT)) {
						list3_[0] = (list3_[0] - 1 + list1_.Length) % list1_.Length;
					}
					else if (canvas_.CheckKeyRepeat(KEYBIT_RIGHT)) {
						list3_[0] = (list3_[0] + 1 + list1_.Length) % list1_.Length;
					}
					if (canvas_.CheckKeyPulse(KEYBIT_SELECT)) {
						data.CarData carData = apdat_.carData_[list1_[list3_[0]]];
						int statusMoney = carData.status_[14];
						// The money check while picking a car uses status_[14] directly. The
						// drive-type step below checks the combined GetStatus cost again.
						if (apdat_.save_.lngs[0] < statusMoney) {
							return base.Push(MakeDialog("お金が足りません"));	
						}
						// This check is a separate if, not an else-if, so after a car is picked
						// mode_ becomes 2 and the events at 598 run in the same update.
						mode_++;
					}
					else if (apdat_.IsPushSoftLabel(3)) {
						return base.Pop();
					}
				}
				if (mode_ == 2) {	
					mode_++;
					if (!apdat_.CheckAlreadyEvent(196)) {
						apdat_.ExecEvent(196, null, null);
					}
					else {
						data.CarData carData = apdat_.carData_[list1_[list3_[0]]];
						if (carData.devcnt_ == 0) {
							apdat_.ExecEvent(270, LT(carData.name_), null);
						}
						else {
							apdat_.ExecEvent(120, null, null);
						}
					}
				}
				else if (mode_ == 3) {
					if (canvas_.CheckKeyRepeat(KEYBIT_LEFT)) {
						list3_[1] = (list3_[1] - 1 + list2_.Length) % list2_.Length;
					}
					else if (canvas_.CheckKeyRepeat(KEYBIT_RIGHT)) {
						list3_[1] = (list3_[1] + 1 + list2_.Length) % list2_.Length;
					}
					if (canvas_.CheckKeyPulse(KEYBIT_SELECT)) {
						data.CarData carData = apdat_.carData_[list1_[list3_[0]]];
						data.DriveData driveData = apdat_.driveData_[list2_[list3_[1]]];
						int val = carData.GetStatus(driveData.id_, 14);
						if (apdat_.save_.lngs[0] < val) {
							return base.Push(MakeDialog("お金が足りません"));	
						}
						if (!apdat_.CheckAlreadyEvent(197)) {
							apdat_.ExecEvent(197, null, null);
						}
						else {
							apdat_.ExecEvent(142, LT(carData.name_), null);
						}
						if (!apdat_.CheckAlreadyEvent(271)) {
							int stype = apdat_.groups_[0].GetMainTalkChara();
							if (stype != -1) {
								apdat_.ExecEvent(271, LT(apdat_.characters_[stype].name_), null);
							}
						}
						dialog_ = new SubForm(TYPE_DEVCAR_GROUP);
						dialog_.arg1_ = carData.id_;
						dialog_.arg2_ = driveData.id_;
						return base.Push(dialog_);
					}
					if (apdat_.IsPushSoftLabel(3)) {
						// Going back from the drive-type step subtracts 2, returning to car
						// selection (mode 1) without replaying the intro events.
						mode_ -= 2;
					}
				}
			}
			
			else if (type_ == TYPE_EVENT) {
				// Input is ignored until frame_ reaches 17. The debug key jumps straight there.
				if(Config.DEBUG_CMD && canvas_.CheckKeyState(64)) {
					frame_ = 17;
				}
				if(frame_ >= 17) {
					
					apdat_.resCom_.seb[4].Frame();
					
					if (canvas_.CheckKeyPulse(KEYBIT_SELECT) || (Config.DEBUG_CMD && canvas_.CheckKeyState(64))) {
						page_++;
						if (page_ < eventIds_.Length) {
							// If SetEvent throws, the exception is logged when PRINT is on and the
							// form closes instead of showing a broken page.
							try {
								SetEvent(page_);
							}
							catch (System.Exception e) {
								if (Config.PRINT) Log.Info(e);
								return base.Pop();
							}
						}
						else {
							return base.Pop();
						}
					}
				}
			}
			else if (type_ == TYPE_LAYOFF) {
				if (dialog_ != null) {
					if (dialog_.result_ == 0) {
						// With chara_ null, a confirmed dismissal lays off the character at page_,
						// drops that index from list1_, and clamps page_. For example, page_ 2
						// with the list shrinking to 2 entries becomes 1. The form pops once the
						// list is empty. With chara_ set, the chosen index is returned in result_
						// instead.
						if (chara_ == null) {
							int index = list1_[page_];
							Layoff(apdat_.characters_[index]);
							Vector le = new Vector();
							for (int i = 0; i < list1_.Length; i++) {
								if (list1_[i] != index) {
									le.AddElement(new JInteger(list1_[i]));
								}
							}
							list1_ = apdat_.IntegerVectorToIntAry(le);
							page_ = AppData.ClampMax(page_, list1_.Length - 1);
							if (list1_.Length == 0) {
								return base.Pop();
							}
						}
						else {
							result_ = list1_[page_];
							return base.Pop();
						}
					}
					dialog_ = null;
				}
				if (canvas_.CheckKeyRepeat(KEYBIT_LEFT)) {
					page_ = (page_ - 1 + list1_.Length) % list1_.Length;
				}
				else if (canvas_.CheckKeyRepeat(KEYBIT_RIGHT)) {
					page_ = (page_ + 1 + list1_.Length) % list1_.Length;
				}
				if (canvas_.CheckKeyPulse(KEYBIT_SELECT)) {
					data.Character chara = apdat_.characters_[list1_[page_]];
					// chara.GetGroup() is used directly as an index into groups_. When arg1_ is 0
					// and the character is the only member of a group busy with work, event 264
					// runs with the name and a work label separated by a tab, instead of offering
					// dismissal. A mecWork_ value not listed leaves the label empty.
					game.Group group = apdat_.groups_[chara.GetGroup()];
					//開発・試験・研究の場合は別の処理
					if (group.GetMemberNum() == 1 && group.CheckWorkOccupy() && arg1_ == 0) {
						string dev = string.Empty;
						if (group.mecWork_ == 1) {
							dev = "マシンの開発";
						}
						else if (group.mecWork_ == 2) {
							dev = "パーツの組み込み";
						}
						else if (group.mecWork_ == 3) {
							dev = "研究";
						}
						else if (group.mecWork_ == 5) {
							dev = "車種の改良";
						}
						else if (group.mecWork_ == 6) {
							dev = "パーツの改良";
						}
						apdat_.ExecEvent(264, chara.name_ + "\t" + dev, null);
					}
					else {
						dialog_ = MakeDialog(LT("<0>さんを\n解雇しますか", chara.name_), BUTTONSTR_HAI_IIE, 1);
						return base.Push(dialog_);
					}
				}
				else if (apdat_.IsPushSoftLabel(3)) {
					return base.Pop();
				}
				
			}
			
			else if (type_ == TYPE_TAKEWINDOW) {  
				// Seven rows are visible, so there are Size-6 scroll positions. For example, 10
				// items give 4 positions, 0 to 3. With 6 or fewer items count is 0 or less and
				// scrolling is off.
				int count = ((Vector)ary1_).Size() - 7 + 1;
				if (count > 0) {
					if (canvas_.CheckKeyRepeat(KEYBIT_UP)) {
						scrollValue_ = (scrollValue_ - 1 + count) % count;
					}
					else if (canvas_.CheckKeyRepeat(KEYBIT_DOWN)) {
						scrollValue_ = (scrollValue_ + 1) % count;
					}
				}
				if (apdat_.IsPushSoftLabel(3)) {
					return base.Pop();
				}
			}
			
			else if (type_ == TYPE_GROUPINFO) {
				
				// Row 0 (select_ 0) holds the group's action buttons and rows 1 and up are list1_.
				// After any child other than training or repair, list1_ is rebuilt in case
				// membership changed: the driver (or -1 for an empty seat), then each mechanic,
				// then -2 for an open slot while below GetMechanicMax.
				game.Group group = apdat_.groups_[value1_];
				if (dialog_ != null) {
					if (dialog_.type_ == TYPE_TRAINING) {
						if (dialog_.result_ == 0) {
							return base.Pop();
						}
					}
					else if (dialog_.type_ == TYPE_REPAIR_CAR) {//車修理メニュー
						if (dialog_.result_ == 0) {
							return base.Pop();
						}
					}
					else {
						Vector list1 = new Vector();
						if (group.driver_ == -1) {
							list1.AddElement(new JInteger(-1));
						}
						else {
							list1.AddElement(new JInteger(group.driver_));
						}
						for (int i = 0; i < group.mechanic_.Size(); i++) {
							list1.AddElement(group.mechanic_.ElementAt(i));
						}
						if (group.mechanic_.Size() < apdat_.GetMechanicMax()) {
							list1.AddElement(new JInteger(-2));
						}
						list1_ = apdat_.IntegerVectorToIntAry(list1);
						select_ = AppData.ClampMax(select_, 1 + list1_.Length - 1);
					}
					dialog_ = null;
				}
				// scrollValue_ is used here as a 0/1 flag for whether the cursor is on the action
				// row or on the member rows.
				int max = 1 + list1_.Length;
				bool keyp = false;
				if (canvas_.CheckKeyRepeat(KEYBIT_UP)) {
					select_ = (select_ - 1 + max) % max;
					keyp = true;
				}
				else if (canvas_.CheckKeyRepeat(KEYBIT_DOWN)) {
					select_ = (select_ + 1 + max) % max;
					keyp = true;
				}
				if (keyp) {
					if (select_ == 0) {
						scrollValue_ = 0;
					}
					else {
						scrollValue_ = 1;
					}
				}
				if (scrollValue_ == 0) {
					if (canvas_.CheckKeyRepeat(KEYBIT_LEFT)) {
						// On the action row, left and right toggle value3_ between training (0)
						// and repair (1).
						value3_ = (value3_ - 1 + 2) % 2;
					}
					if (canvas_.CheckKeyRepeat(KEYBIT_RIGHT)) {
						value3_ = (value3_ + 1 + 2) % 2;
					}
					if (canvas_.CheckKeyPulse(KEYBIT_SELECT)) {
						if (value3_ == 0) {
							if (group.driver_ == -1) {
								return base.Push(MakeDialog("訓練するドライバーがいません"));
							}
							dialog_ = new SubForm(TYPE_TRAINING);
							dialog_.value1_ = group.id_;
							return base.Push(dialog_);
						}
						else if (value3_ == 1) {
							if (group.GetMemberNum() == 0) {
								return base.Push(MakeDialog("所属している人がいません"));
							}
							if (apdat_.GetRepairCars() == 0) {
								return base.Push(MakeDialog("修理可能な車がありません"));
							}
							if (group.CheckWorkOccupy()) {
								return base.Push(MakeDialog("他の作業を行っています"));
							}
							dialog_ = new SubForm(TYPE_REPAIR_CAR);
							dialog_.arg1_ = group.id_;
							return base.Push(dialog_);
						}
					}
					else if (apdat_.IsPushSoftLabel(3)) {
						return base.Pop();
					}
				}
				else {
					if (canvas_.CheckKeyRepeat(KEYBIT_LEFT)) {
						page_ = (page_ - 1 + list2_.Length) % list2_.Length;
					}
					else if (canvas_.CheckKeyRepeat(KEYBIT_RIGHT)) {
						page_ = (page_ + 1 + list2_.Length) % list2_.Length;
					}
					if (canvas_.CheckKeyPulse(KEYBIT_SELECT)) {
						// select_ - 1 maps the row to list1_. The markers -1 and -2 open the offer
						// list with arg1_ 1 for the driver seat or 2 for a mechanic slot.
						int index = select_ - 1;
						int cd = list1_[index];
						if (cd == -1 || cd == -2) {
							dialog_ = new SubForm(TYPE_OFFERLIST);
							dialog_.value1_ = value1_;
							if (cd == -1) {//ドライバー位置
								dialog_.arg1_ = 1;
							}
							else {
								dialog_.arg1_ = 2;
							}
							dialog_.arg3_ = 1;
							return base.Push(dialog_);
						}
						// Otherwise the member screen gets only the real ids (those 0 or above),
						// and page_ is set to the chosen id's position. This form is then popped,
						// so it is replaced by the member screen.
						Vector list = new Vector();
						for (int i = 0; i < list1_.Length; i++) {
							if (list1_[i] >= 0) {
								list.AddElement(new JInteger(list1_[i]));
							}
						}
						SubForm sf = new SubForm(TYPE_MEMBER);
						sf.list1_ = apdat_.IntegerVectorToIntAry(list);
						for (int i = 0; i < sf.list1_.Length; i++) {
							if (sf.list1_[i] == cd) {
								sf.page_ = i;
							}
						}
						base.Push(sf);
						return base.Pop();
					}
					if (apdat_.IsPushSoftLabel(3)) {
						return base.Pop();
					}
				}
				
			}
			
			else if (type_ == TYPE_SETUP) {  
				data.Character chara = apdat_.characters_[human_.driver_];
				frame_++;
				// page_ advances from 0 up to 4, one step every waitTime updates: 30 for page 0
				// and 25 for the others.
				int waitTime = 25;
				if (page_ == 0) {
					waitTime += 5;
				}
				if (page_ < 4 && frame_ > waitTime) {
					page_++;	
					frame_ = 0;
				}
				// With aura type 4 active, the stored per-stat bonuses in list5_ are added once,
				// at page 0 frame 15, to the values and both range bounds.
				if (chara.useAuraType_ == 4 && page_ == 0 && frame_ == 15) {
					for (int i = 0; i < list1_.Length; i++) {
						list1_[i] += list5_[i];
						qlist1_[i][0] += list5_[i];
						qlist1_[i][1] += list5_[i];
					}
				}
				if (chara.auraLevel_ != -1) {
					if (page_ < 3 || (page_ == 3 && frame_ < 10)) {
						if (apdat_.IsPushSoftLabel(20, KEYBIT_SELECT)) {
							// Restarting at page 0 frame 13 means frame_ reaches 15 two updates
							// later, which is when the bonus step above applies list5_.
							page_ = 0;
							frame_ = 13;
							chara.UseAura(4);
							data.EntryData ed = apdat_.entryData_[apdat_.save_.ints[25]];
							data.Character chara2 = apdat_.characters_[human_.driver_];
							game.Car car = human_.car_;
							int value = car.GetStatus(9);
							int[] status = new int[] {0, 2, 4};
							int addvalue = data.Character.AURAPARAM[chara2.useAuraLevel_][6];
							int[][] auraParams = new int[][] {
								new int[] {100, 55, 25},
								new int[] {100, 60, 30},
								new int[] {100, 65, 35},
								new int[] {100, 70, 40}
							};
							// Spreads the aura bonus over the stats in random order. At aura level
							// 0 with addvalue 40, the shares 40, 22 and 10 land on randomly chosen
							// slots.
							int[] base_ = new int[list1_.Length];
							for (int i = 0; i < base_.Length; i++) {
								int index = AppData.Random(base_.Length);
								while (base_[index] != 0) {
									index = AppData.Random(base_.Length);
								}
								base_[index] = addvalue * auraParams[chara2.useAuraLevel_][i] / 100;
							}
							for (int i = 0; i < list1_.Length; i++) {
								// The stat is halved and then compressed above 30 and above 60.
								// For example, status 200 gives 100, then 30+70/2 = 65, then
								// 60+5/2 = 62. The range is then v*(80+value)/100 up to v*120/100,
								// with the low end kept below the high end, and both are shifted
								// by value/3.
								int v = chara.status_[status[i]] / 2;
								if (v > 30) {
									v = 30 + (v - 30) / 2;
								}
								if (v > 60) {
									v = 60 + (v - 60) / 2;
								}
								qlist1_[i][0] = v * (80 + value) / 100;
								qlist1_[i][1] = v * 120 / 100;
								if (qlist1_[i][0] >= qlist1_[i][1]) {
									qlist1_[i][0] = qlist1_[i][1] - 1;
								}
								qlist1_[i][0] += value / 3;
								qlist1_[i][1] += value / 3;
								list5_[i] = base_[i];
							}
							// Rolls each stat inside its range up to 100 times. jumpValue is the
							// average position of the rolls within their ranges, as a percentage,
							// and it grades mode_ from 0 to 3. Grades 0 and 1 reroll; grade 2 or 3
							// stops. Save int 35 counts consecutive grade 0 rolls and is reset by
							// any other grade.
							for (int loop = 0; loop < 100; loop++) {
								for (int i = 0; i < list1_.Length; i++) {
									list1_[i] = qlist1_[i][0] + AppData.Random(qlist1_[i][1] - qlist1_[i][0]);
								}
								int jumpValue = 0;
								for (int i = 0; i < qlist1_.Length; i++) {
									jumpValue += (list1_[i] - qlist1_[i][0]) * 100 / (qlist1_[i][1] - qlist1_[i][0]);	
								}
								jumpValue /= qlist1_.Length;
								if (jumpValue < 30) {
									mode_ = 0;
								}
								else if (jumpValue < 65) {
									mode_ = 1;
								}
								else if (jumpValue < 95) {
									mode_ = 2;
								}
								else {
									mode_ = 3;
								}
								if (mode_ == 0) {
									apdat_.save_.ints[35]++;
								}
								else {
									apdat_.save_.ints[35] = 0;
								}
								if (mode_ <= 1) {
									continue;
								}
								break;
							}
							
							// The final drive bonus is the rolled value plus the aura share. The
							// preliminary result is then recomputed from the circuit given by
							// arg1_.
							car.driveBonus_[0] = list1_[0] + list5_[0];
							car.driveBonus_[1] = list1_[1] + list5_[1];
							car.driveBonus_[2] = list1_[2] + list5_[2];
							human_.baseMaxRapid_ = human_.GetMaxRapid(false);
							result_ = apdat_.circuitData_[arg1_].GetPreliminary(ed, 0, car, true);
							for (int i = 0; i < list4_.Length; i++) {
								list4_[i] = 0;
							}
						}
					}
				}
				if (page_ == 4 && frame_ == 20) {
					chara.useAuraType_ = -1;
				}
				// After frame 20 of page 4, confirming records each stat's best value so far in
				// save ints 42 and up, then resets the corner speed and targets section 1.
				if (page_ == 4 && frame_ > 20 && apdat_.IsPushSoftLabel(20, KEYBIT_SELECT)) {
					for (int i = 0; i < list1_.Length; i++) {
						if (apdat_.save_.ints[42 + i] < list1_[i]) {
							apdat_.save_.ints[42 + i] = list1_[i];
						}
					}
					human_.ResetCornerSpeed();
					human_.SetTargetSection(1);
					return base.Pop();
				}
				// Soft label 19 skips the animation straight to the last page.
				if (apdat_.IsPushSoftLabel(19)) {
					page_ = 4;						
					frame_ = 0;
				}
			}
			
			else if (type_ == TYPE_GETITEM) {
				// Uses the same frame_ 17 gate as the event screen, then closes on select.
				if(Config.DEBUG_CMD && canvas_.CheckKeyState(64)) {
					frame_ = 17;
				}
				if(frame_ >= 17) {
					
					apdat_.resCom_.seb[4].Frame();
					
					if (canvas_.CheckKeyPulse(KEYBIT_SELECT) || (Config.DEBUG_CMD && canvas_.CheckKeyState(64))) {
						return base.Pop();
					}
				}
			}
			
			else if (type_ == TYPE_CONFIG) {
				//「オプション」項目
				frame_ = (frame_ + 1) % 20;
				if (canvas_.CheckKeyRepeat(KEYBIT_UP)) {
					select_ = (select_ - 1 + CONFIG_NAMES.Length) % CONFIG_NAMES.Length;
					// For languages other than ja-JP and en-US, the currency row is skipped in the
					// direction of movement.
					if(Language.GetLanguageCode() != "ja-JP" 
					&& Language.GetLanguageCode() != "en-US"
					&& select_==CONFIG_CURRENCY) {
						select_--;
					}
				}
				if (canvas_.CheckKeyRepeat(KEYBIT_DOWN)) {
					select_ = (select_ + 1) % CONFIG_NAMES.Length;
					if(Language.GetLanguageCode() != "ja-JP" 
					&& Language.GetLanguageCode() != "en-US"
					&& select_==CONFIG_CURRENCY) {
						select_++;
					}
				}
				// The stored value is turned into a menu index. Reversed options flip 0 and 1, and
				// for orientation a stored -1 reads as 0 and anything else as 1.
				int oldValue = GetTouchValue(CONFIG_VALUES[select_], 0);
				if (CONFIG_VALUE_REVERSE[select_]) {
					oldValue = (oldValue + 1) % 2;
				}
				if (select_ == CONFIG_ORIENTATION) {
					if (oldValue == -1) {
						oldValue = 0;
					}
					else {
						oldValue = 1;
					}
				}
				int value = oldValue;
				
				// The speed row can only be changed when system save int 11 is not 0.
				if (select_ != CONFIG_SPEED || apdat_.sysSave_.ints[11] != 0) { 
                      
				if (canvas_.CheckKeyRepeat(KEYBIT_LEFT)) {
					value = (value - 1 + CONFIG_VALUE_MAX[select_]) % CONFIG_VALUE_MAX[select_];
				}
				
				if (canvas_.CheckKeyRepeat(KEYBIT_RIGHT)) {
					value = (value + 1) % CONFIG_VALUE_MAX[select_];
				}
					
				}
				// Only a changed value is written back, after undoing the same mapping. For
				// orientation, 0 becomes -1 and 1 becomes the app's current orientation.
				if (oldValue != value) {
					if (CONFIG_VALUE_REVERSE[select_]) {
						value = (value + 1) % 2;
					}
					if (select_ == CONFIG_ORIENTATION) {
						if (value == 0) {
							value = -1;
						}
						else {
							value = app_.GetOrientation();
						}
					}
					SetTouchValue(CONFIG_VALUES[select_], value);
				}
				// Leaving saves the system settings. A failed save is only logged, and the form
				// pops either way.
				if (apdat_.IsPushSoftLabel(3)) {
					try {
						apdat_.SaveSystem();
					}
					catch (System.Exception e) {
						if (Config.PRINT) Log.Info(e);
					}
					return base.Pop();
				}
			}
			
			else if (type_ == TYPE_MANUAL) {
				//操作方法項目
				
				frame_ = (frame_ + 1) % 20;
				// The modulo keeps frame2_ from overflowing: at int.MaxValue - 1, adding 1 gives
				// int.MaxValue, and % gives 0.
				frame2_ = (frame2_ + 1) % int.MaxValue;
				int oldpage = page_;
				if (canvas_.CheckKeyPulse(KEYBIT_SELECT) || canvas_.CheckKeyRepeat(KEYBIT_RIGHT)) {
					page_ = (page_ + 1) % apdat_.manualTexts_.Length;
				}
				if (canvas_.CheckKeyRepeat(KEYBIT_LEFT)) {
					page_ = (page_ + apdat_.manualTexts_.Length - 1) % apdat_.manualTexts_.Length;
				}
				// The text layout is reset only when the page actually changed, and is flushed
				// right away.
				if (oldpage != page_) {
					textLay_.SetText(apdat_.manualTexts_[page_]);
					textLay_.Flush();
				}
				if (apdat_.IsPushSoftLabel(3, KEYBIT_SELECT)) {
					return base.Pop();
				}
			}
			else if (type_ == TYPE_SAVE) {
				// The first update only moves to state 1, so SaveGame runs on the second update.
				if (saveState_ == 0) {
					saveState_ = 1;
				}
				else if (saveState_ == 1) {
					try {
						apdat_.SaveGame(false);
						text_ = "ゲームセーブ完了";
					}
					catch (System.Exception e) {
						if (Config.PRINT) Log.Info(e);
						// On failure the message includes saveLine_ and the exception text. State
						// 2 then waits for the close key.
						text_ = LT("セーブに失敗しました【<0>】", apdat_.saveLine_) + e;
					}
					saveState_ = 2;
				}
				else if (saveState_ == 2 && apdat_.IsPushSoftLabel(3, KEYBIT_SELECT)) {
					return base.Pop();
				}
			}
			else {
				// All other form types are handled by UpdateScreens, and its result is returned
				// unchanged.
				return UpdateScreens();
			}
			return true;
		}
}
}
