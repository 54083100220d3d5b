/*
 * Handles one input step for a SubForm, choosing a branch by type_: renewing or ending a staff
 * contract, hiring from an offer list, member and offer lists, sponsor screens, fitting parts to a
 * car, part and machine tuning, research, and group pickers. Each branch first reads the outcome
 * of the child form held in dialog_ and acts on it. It then moves page_ or select_ with
 * wrap-around on the cursor keys, and on the circle button opens a confirmation or child SubForm
 * through Push. L1 usually closes the form through Pop. Child forms report back in result_, which
 * is often -1 for none or a group index, and state passes between parent and child through list1_
 * to list4_, qlist1_, value1_ and arg1_ to arg3_.
 */
using UnityEngine;
using kairo;
using kairo.unity;
using kairo.unity.form;
using @base;
using java.lang;
using java.util;

namespace form
{
	public partial class SubForm : MyFormBase
	{
		/// <summary>
		/// Returns whatever Push or Pop returns when a form is opened or closed, and true
		/// otherwise. While dialog_ is set, its result_ is examined before any key is read, so a
		/// child's answer is handled before new input.
		/// </summary>
		private bool UpdateMembersAndGroups()
		{
			// The character under contract is always list1_[0]. select_ 0 means renew and 1 means
			// release.
			if (type_ == TYPE_RECONTRACT) {
				data.Character chara = apdat_.characters_ [list1_ [0]];
		
				if (null != dialog_) {
					// result_ 0 means the confirmation was accepted. Any other value only clears
					// dialog_ and falls through to key handling in the same call.
					if (dialog_.result_ == 0) {
						if (select_ == 0) {
							game.Group group = apdat_.groups_ [chara.GetGroup ()];
							// Only a positive cost is booked in the report and taken from money; a
							// zero or negative cost renews for free.
							int cost = chara.GetReContractCost ();
							if (cost > 0) {
								apdat_.AddReport (GameData.ReportData.TYPE_FINANCE, GameData.ReportData.TYPE_RECONTRACT, cost);
								apdat_.SubMoney (cost);
							}
							group.Emproy (chara);
							// Stores the character id in the save slot for the talking character
							// before running event 186.
							apdat_.save_.ints [SceneData.INT_USER_TALK_CHARACTER] = chara.id_;
							apdat_.ExecEvent (186);
						} else {
							Layoff (chara);
						}
						return Pop ();
					}
					dialog_ = null;
				}
				if (canvas_.CheckKeyRepeat (canvas.BUTTONSTATE_UP)) {
					// The +2 keeps the left operand non-negative, because C# % keeps the sign of
					// the dividend. From 0 it gives (0-1+2)%2 = 1, and from 1 it gives 0.
					select_ = (select_ - 1 + 2) % 2;
				} else if (canvas_.CheckKeyRepeat (canvas.BUTTONSTATE_DOWN)) {
					select_ = (select_ + 1 + 2) % 2;
				}

				if (canvas_.CheckKeyPulse (canvas.BUTTONSTATE_CIRCLE)) {
					if (select_ == 0) {
						int cost = chara.GetReContractCost ();
						// Money is checked only for a positive cost. For example, a cost of 300
						// with 200 in hand shows the shortage message instead of the confirmation.
						if (cost > 0 && apdat_.save_.lngs [SceneData.LONG_MONEY] < cost) {
							// This message is pushed without being stored in dialog_, so its
							// result is never read back by the branch above.
							return Push (MakeDialog ("お金が足りません"));
						}
						if (cost <= 0) {
							dialog_ = MakeDialog ("契約を更新します", BUTTONSTR_HAI_IIE);
						} else {
							dialog_ = MakeDialog (LT ("更新料 <0>を支払い\n契約を更新します", YEN ("万円", cost)), BUTTONSTR_HAI_IIE);
						}
						return Push (dialog_);
					} else {
						dialog_ = MakeDialog ("契約を解除します", BUTTONSTR_HAI_IIE, 1);
						return Push (dialog_);
					}
				}

		
			} else if (type_ == TYPE_OFFER) {
				// cndrq is the group chosen for hiring in this call and cndchr is the id of the
				// character hired in this call. -1 means none, and key input is processed only
				// while both are -1.
				int cndrq = -1;
				int cndchr = -1;
				if (null != dialog_) {
					// The group picker returns a group index in result_, or -1 when it was left
					// without a choice.
					if (dialog_.type_ == TYPE_EMPROY_GROUP) {
						if (dialog_.result_ != -1) {
							cndrq = dialog_.result_;
						}
					} else if (dialog_.type_ == TYPE_LAYOFF) {
						// The layoff form returns the index of the character to release. The offer
						// on the current page is then hired into value1_, the group stored when
						// the hire was first attempted.
						if (dialog_.result_ != -1) {
							data.Character offer = apdat_.characters_ [list1_ [page_]];
							Layoff (apdat_.characters_ [dialog_.result_]);
							Employ (value1_, offer);
							cndchr = offer.id_;
						}
					}
                    // Cleared whatever the child answered, so a cancelled child simply returns
                    // control to the list.
                    dialog_ = null;
				}
				if (cndrq == -1 && cndchr == -1) {
					if (canvas_.CheckKeyRepeat (canvas.BUTTONSTATE_UP)) {
						// Wraps in both directions. With three offers, Up from page_ 0 gives
						// (0-1+3)%3 = 2.
						page_ = (page_ - 1 + list1_.Length) % list1_.Length;
					} else if (canvas_.CheckKeyRepeat (canvas.BUTTONSTATE_DOWN)) {
						page_ = (page_ + 1 + list1_.Length) % list1_.Length;
					}
					data.Character offer = apdat_.characters_ [list1_ [page_]];
					
					
					// An offer whose cost_ is negative runs event 205 once, passing its name and
					// the negated cost. Returning true skips the rest of this call.
					if (!apdat_.CheckAlreadyEvent (205) && offer.cost_ < 0) {
						apdat_.ExecEvent (205, LT(offer.name_) + "\t" + YEN ("万円", -offer.cost_));
						return true;
					}
					if (canvas_.CheckKeyPulse (canvas.BUTTONSTATE_CIRCLE)) {
						if (offer.cost_ > 0 && apdat_.save_.lngs [SceneData.LONG_MONEY] < offer.cost_) {
							return Push (MakeDialog ("お金が足りません"));
						}
						// When arg1_ is 0 the group must be chosen, and with a single group index
						// 0 is used without asking. Any other arg1_ hires into the preset value1_.
						if (arg1_ == 0) {
							//groups_.Length==1の時は確認なし
							if (apdat_.groups_.Length >= 2) {
								apdat_.ExecEvent (148, LT (offer.name_));
								dialog_ = new SubForm (TYPE_EMPROY_GROUP);
								return Push (dialog_);
							} else {
								cndrq = 0;
							}
						} else {
							cndrq = value1_;
						}
					} else if (apdat_.IsPushSoftLabel (SceneData.BUTTONSTATE_L1)) {
						// Closes without setting result_.
						return Pop ();
					}
				}
				// A driver needs the group's single driver slot to be empty (driver_ == -1). A
				// mechanic needs the group to be below GetMechanicMax.
				if (cndrq != -1) {
					value1_ = cndrq;
					game.Group group = apdat_.groups_ [cndrq];
					data.Character chara = apdat_.characters_ [list1_ [page_]];
				
					if (chara.Check (data.Character.FLAG_TYPE_DRIVER)) {
						if (group.driver_ == -1) {
							Employ (value1_, chara);//採用
							cndchr = chara.id_;
						} else {
							string name = apdat_.characters_ [group.driver_].name_;
							apdat_.ExecEvent (149, LT (chara.name_) + "\t" + LT (name));
							// The full slot is offered for release. The layoff form's result_
							// comes back through the TYPE_LAYOFF case at the top of this branch,
							// which then hires the waiting offer.
							dialog_ = new SubForm (TYPE_LAYOFF);
							dialog_.arg1_ = 1;
							dialog_.list1_ = new int[] { group.driver_ };
							dialog_.chara_ = chara;
							return Push (dialog_);
						}
					} else {
						if (group.mechanic_.Size () < apdat_.GetMechanicMax ()) {
							Employ (value1_, chara);//採用
							cndchr = chara.id_;
						} else {
							apdat_.ExecEvent (150, LT (chara.name_));
							dialog_ = new SubForm (TYPE_LAYOFF);
							dialog_.arg1_ = 1;
							// All current mechanics of the group are listed so that any one of
							// them can be released.
							dialog_.list1_ = apdat_.IntegerVectorToIntAry (group.mechanic_);
							dialog_.chara_ = chara;
							return Push (dialog_);
						}
					}
				}
				// The hired id is removed from list1_ and page_ is clamped. For example, list
				// [4,7,9] with page_ 2 and 9 hired becomes [4,7] with page_ 1.
				if (cndchr != -1) {
		
					Vector nx = new Vector ();
					for (int i = 0; i < list1_.Length; i++) {
						if (list1_ [i] != cndchr) {
							nx.AddElement (new JInteger (list1_ [i]));
						}
					}
					list1_ = apdat_.IntegerVectorToIntAry (nx);
					page_ = main.AppData.ClampMax (page_, list1_.Length - 1);
					bool rslt = false;
					// When the list is empty page_ clamps to -1, so the form must close before
					// list1_ is indexed again. The form also closes when arg3_ is 1, or when a
					// driver was hired while arg1_ is 1. result_ 0 tells the parent that a hire
					// ended the offer screen.
					if (list1_.Length == 0 || arg3_ == 1) {
						rslt = true;//リストが空なら抜ける
					} else if (apdat_.characters_[cndchr].Check(data.Character.FLAG_TYPE_DRIVER) && arg1_ == 1) {
                        rslt = true;//ドライバーを採用した場合は、契約メンバ一覧も抜ける
					}
					if (rslt) {
						result_ = 0;
						return Pop ();
					} else {
						// When the form stays open, event 178 runs and the next offer is shown.
						apdat_.ExecEvent (178);
					}
				}
			} else if (type_ == TYPE_MEMBER) {
				// dialog_ here is the research-cost confirmation. It is cleared before the
				// level-up form is pushed so that form's result is not taken for a confirmation.
				if (null != dialog_) {
					if (dialog_.result_ == 0) {
						dialog_ = null;
						data.Character chara = apdat_.characters_ [list1_ [page_]];
						// The research cost is recomputed from GetLevelupData at the moment of
						// acceptance.
						apdat_.SubResearch (chara.GetLevelupData ());
				
						SubForm sub = new SubForm (TYPE_LEVELUP);
						sub.chara_ = chara;
						return Push (sub);
					}
					dialog_ = null;
				}
				if (canvas_.CheckKeyRepeat (canvas.BUTTONSTATE_UP)) {
					page_ = (page_ - 1 + list1_.Length) % list1_.Length;
				} else if (canvas_.CheckKeyRepeat (canvas.BUTTONSTATE_DOWN)) {
					page_ = (page_ + 1 + list1_.Length) % list1_.Length;
				}
				if (canvas_.CheckKeyPulse (canvas.BUTTONSTATE_CIRCLE)) {
					data.Character chara = apdat_.characters_ [list1_ [page_]];
			
					// Drivers go to the training form for their own group, and this form is
					// replaced through Push followed by Pop.
					if (chara.Check (data.Character.FLAG_TYPE_DRIVER)) {
						SubForm sub = new SubForm (TYPE_TRAINING);
						sub.value1_ = chara.GetGroup ();
						Push (sub);
						return Pop ();
						//resultは親で見ているので-1のまま変更はしない
					} else {
						// A mechanic already at maximum level gets no response.
						if (!chara.CheckLevelMax ()) {
							int cost = chara.GetLevelupData ();
							// Unlike the money checks, this comparison is not limited to a
							// positive cost.
							if (apdat_.save_.ints [SceneData.INT_RSRCHPOINT] < cost) {
								return Push (MakeDialog ("研究データが足りません"));
							}
							dialog_ = MakeDialog (LT (LANG_RESEARCHCOST, cost));
							return Push (dialog_);
						}
					}
				} else if (apdat_.IsPushSoftLabel (SceneData.BUTTONSTATE_L1)) {
					return Pop ();
				}
			} else if (type_ == TYPE_MEMBERLIST || type_ == TYPE_OFFERLIST) {
				// LN is the number of visible rows. page_ moves over list2_, and select_ moves
				// over list1_, which mixes character ids with negative marker values.
				int LN = 7;
				if (null == dialog_) {
					if (canvas_.CheckKeyRepeat (canvas.BUTTONSTATE_UP)) {
						page_ = (page_ - 1 + list2_.Length) % list2_.Length;
					} else if (canvas_.CheckKeyRepeat (canvas.BUTTONSTATE_DOWN)) {
						page_ = (page_ + 1 + list2_.Length) % list2_.Length;
					}
					
					int add = 0;
					if (canvas_.CheckKeyRepeat (canvas.BUTTONSTATE_LEFT)) {
						add = -1;
					} else if (canvas_.CheckKeyRepeat (canvas.BUTTONSTATE_RIGHT)) {
						add = 1;
					}
					if (add != 0) {
						// Steps in the pressed direction until it reaches an entry above
						// -COLLECTION_MECHANIC_VACANCY, so entries at or below that value are
						// skipped. The loop is bounded by the list length, so a list with no
						// selectable entry stops after one full cycle.
						for (int i = 0; i < list1_.Length; i++) {
							select_ = (select_ + add + list1_.Length) % list1_.Length;
							if (list1_ [select_] > -COLLECTION_MECHANIC_VACANCY) {
								break;
							}
						}
						ScrollUpdate (list1_.Length, LN);
						// When the selection lands on row 1 while the scroll offset is 1, the
						// offset is forced back to 0.
						if (scrollValue_ == 1 && select_ == 1) {
							scrollValue_ = 0;
						}
					}
				}
				
				if (type_ == TYPE_OFFERLIST) {
					if (null != dialog_) {
						// result_ 0 comes back from the offer form when a hire closed it. The NEW
						// flag is then cleared for every character index whose list3_ entry is
						// positive, and event 204 runs once.
						if (dialog_.result_ == 0) {
							for (int i = 0; i < list3_.Length; i++) {
								//オファーで このメニューを見たらNEW！が消える
								if (list3_ [i] > 0) {
									apdat_.characters_ [i].new_ = false;
								}
							}
							if (!apdat_.CheckAlreadyEvent (204)) {
								apdat_.ExecEvent (204);
							}
							return Pop ();
						} else {
							//一度消した人を改名しているかつ、すでにオファー済みであった場合、
							Vector vx = new Vector ();
							for (int i = 0; i < list1_.Length; i++) {
								if (list1_ [i] >= 0 && apdat_.characters_ [list1_ [i]].team_ == data.Character.TEAM_GOLD) {
									continue;
								}
								vx.AddElement (new JInteger (list1_ [i]));
							}
							list1_ = apdat_.IntegerVectorToIntAry (vx);
							
							//すでにオファー済な場合は次の候補を表示
							int chara = dialog_.list1_ [dialog_.page_];
							for (int i = 0; i < list1_.Length; i++) {
								if (chara == list1_ [i]) {
									select_ = i;
									break;
								}
							}
							select_ = main.AppData.Clamp (select_, 0, list1_.Length - 1);
							ScrollUpdate (list1_.Length, LN);
				
							dialog_ = null;
						}
					}
					if (canvas_.CheckKeyPulse (canvas.BUTTONSTATE_CIRCLE)) {
						// The offer form gets only the non-negative ids. msel converts select_, a
						// position in the list with markers, into a position in that filtered
						// list, and stays 0 when the selected entry is a marker.
						Vector vx = new Vector ();
						for (int i = 0; i < list1_.Length; i++) {
							if (list1_ [i] >= 0) {
								vx.AddElement (new JInteger (list1_ [i]));
							}
						}
						if (vx.Size () > 0) {
							//list1_即ちmemberListにてselect_はマイナスを含むリストの位置なので
							//プラスのステータスリストに修正
							int msel = 0;
							int[] clist = apdat_.IntegerVectorToIntAry (vx);
							for (int i = 0; i < clist.Length; i++) {
								if (clist [i] == list1_ [select_]) {
									msel = i;
									break;
								}
							}
							// The group in value1_ and the flags arg1_ and arg3_ are passed on,
							// and list3_ becomes the offer form's list2_.
							dialog_ = new SubForm (TYPE_OFFER);
							dialog_.value1_ = value1_;
							dialog_.list1_ = clist;
							dialog_.list2_ = list3_;
							dialog_.page_ = msel;
							dialog_.arg1_ = arg1_;
							dialog_.arg3_ = arg3_;
				
							return Push (dialog_);
						}
					} else if (apdat_.IsPushSoftLabel (SceneData.BUTTONSTATE_L1)) {
						// Leaving by L1 clears the same NEW flags and runs event 204 once, as the
						// accepted path does.
						for (int i = 0; i < list3_.Length; i++) {
							//オファーで このメニューを見たらNEW！が消える
							if (list3_ [i] > 0) {
								apdat_.characters_ [i].new_ = false;
							}
						}
						if (!apdat_.CheckAlreadyEvent (204)) {
							apdat_.ExecEvent (204);
						}
						return Pop ();
					}
				} else {
					if (canvas_.CheckKeyPulse (canvas.BUTTONSTATE_CIRCLE)) {
						int chara = list1_ [select_];
						// A new-candidate marker opens the offer list for that kind, with this
						// form's arg1_ as the offer list's group. This form is replaced through
						// Push followed by Pop.
						if (chara == -COLLECTION_MECHANIC_NEW || chara == -COLLECTION_DRIVER_NEW) {
							//「新規候補」を選択したとき
							SubForm sub = new SubForm (TYPE_OFFERLIST);
							sub.value1_ = arg1_;
							if (chara == -COLLECTION_DRIVER_NEW) {
								sub.arg1_ = COLLECTION_DRIVER_NEW;
							} else {
								sub.arg1_ = COLLECTION_MECHANIC_NEW;
							}
							Push (sub);
							return Pop ();
						} else {
							//マイナスの値が除かれたリストを作成
							Vector vx = new Vector ();
							// The child receives only real ids, and its page_ is the position of
							// the chosen id. For any other negative value no id matches, and page_
							// keeps its initial value.
							for (int i = 0; i < list1_.Length; i++) {
								if (list1_ [i] >= 0) {
									vx.AddElement (new JInteger (list1_ [i]));
								}
							}
							SubForm subs = null;
							// arg2_ 2 opens the layoff form instead of the member form.
							if (arg2_ == 2) {
								subs = new SubForm (TYPE_LAYOFF);
							} else {
								subs = new SubForm (TYPE_MEMBER);
							}
							subs.list1_ = apdat_.IntegerVectorToIntAry (vx);
							for (int i = 0; i < subs.list1_.Length; i++) {
								if (subs.list1_ [i] == chara) {
									subs.page_ = i;
								}
							}
							Push (subs);
							return Pop ();
						}
					} else if (apdat_.IsPushSoftLabel (SceneData.BUTTONSTATE_L1)) {
						return Pop ();
					}
				}
			} else if (type_ == TYPE_SPONSOR_INTRODUCTION) {
				// Accepting calls Find on the highlighted sponsor and closes. Up and Down are
				// separate checks, so both can apply in one call.
				if (null != dialog_) {
					if (dialog_.result_ == 0) {
						data.SponsorData spn = apdat_.sponsorData_ [list1_ [page_]];
						spn.Find ();
						return Pop ();
					}
					dialog_ = null;
				}
				if (canvas_.CheckKeyRepeat (canvas.BUTTONSTATE_UP)) {
					page_ = (page_ - 1 + list1_.Length) % list1_.Length;
				}
				if (canvas_.CheckKeyRepeat (canvas.BUTTONSTATE_DOWN)) {
					page_ = (page_ + 1 + list1_.Length) % list1_.Length;
				}
				if (canvas_.CheckKeyPulse (canvas.BUTTONSTATE_CIRCLE)) {
					data.SponsorData spn = apdat_.sponsorData_ [list1_ [page_]];
					dialog_ = MakeDialog (LT ("<0>を\n紹介してもらいます", spn.name_), BUTTONSTR_HAI_IIE);
					return Push (dialog_);
				}
			} else if (type_ == TYPE_SPONSOR_CONTRACT) {//商談から
				if (null != dialog_) {
					if (dialog_.result_ == 0) {
						data.SponsorData spn = apdat_.sponsorData_ [list1_ [page_]];
						// The sponsor's character is stored as the talking character before event
						// 132, which receives the name and post.
						apdat_.SponsorContract (spn);
						apdat_.save_.ints [SceneData.INT_USER_TALK_CHARACTER] = spn.character_;
						apdat_.ExecEvent (132, LT (spn.name_) + "\t" + LT (spn.post_));

						// The loop runs over sponsorData_.Length, so list2_ must be at least that
						// long. It is indexed by sponsor index, and a positive entry marks one
						// shown as NEW.
						for (int i = 0; i < apdat_.sponsorData_.Length; i++) {
							//契約したNEW！は消す
							if (list2_ [i] > 0) {
								apdat_.sponsorData_ [i].new_ = false;
							}
						}
						return Pop ();
					}
					dialog_ = null;
				}
				if (canvas_.CheckKeyRepeat (canvas.BUTTONSTATE_UP)) {
					page_ = (page_ - 1 + list1_.Length) % list1_.Length;
				}
				if (canvas_.CheckKeyRepeat (canvas.BUTTONSTATE_DOWN)) {
					page_ = (page_ + 1 + list1_.Length) % list1_.Length;
				}
				if (canvas_.CheckKeyPulse (canvas.BUTTONSTATE_CIRCLE)) {
					data.SponsorData spn = apdat_.sponsorData_ [list1_ [page_]];
					// The contract is refused once the count of contracted sponsors reaches the
					// save limit. With a limit of 3 and three sponsors, event 118 runs with the
					// limit and the name, and nothing is pushed.
					if (apdat_.save_.ints [SceneData.INT_LIMIT_SPONSOR] <= apdat_.sponsors_.Size ()) {
						apdat_.ExecEvent (118, (apdat_.save_.ints [SceneData.INT_LIMIT_SPONSOR] + "\t" + LT (spn.name_)));
						return true;
					}
					dialog_ = MakeDialog (LT ("<0>と\nｽﾎﾟﾝｻｰ契約を結びます", spn.name_), BUTTONSTR_HAI_IIE);
					return Push (dialog_);
				} else if (apdat_.IsPushSoftLabel (SceneData.BUTTONSTATE_L1)) {
					for (int i = 0; i < apdat_.sponsorData_.Length; i++) {
						//契約したNEW！は消す
						if (list2_ [i] > 0) {
							apdat_.sponsorData_ [i].new_ = false;
						}
					}
					return Pop ();
				}
			} else if (type_ == TYPE_SPONSOR_SPACE) {//ｽﾎﾟﾝｻｰから
				// Two choices, switched with Left and Right. select_ 1 lists contract candidates
				// and 0 lists current sponsors.
				if (canvas_.CheckKeyRepeat (canvas.BUTTONSTATE_LEFT)) {
					select_ = (select_ - 1 + 2) % 2;
				} else if (canvas_.CheckKeyRepeat (canvas.BUTTONSTATE_RIGHT)) {
					select_ = (select_ + 1 + 2) % 2;
				}
				
				if (canvas_.CheckKeyPulse (canvas.BUTTONSTATE_CIRCLE)) {
					if (select_ == 1) {//契約候補
						Vector vx = new Vector ();
						for (int i = 0; i < apdat_.sponsorData_.Length; i++) {
							data.SponsorData sp = apdat_.sponsorData_ [i];
							// Candidates are sponsors for which CheckEnable is true and whose
							// state_ is STATE_FINDED. Their indices are collected, and the count
							// is passed to event 116.
							if (sp.CheckEnable () && sp.state_ == data.SponsorData.STATE_FINDED) {
								vx.AddElement (new JInteger (i));
							}
						}
						if (vx.Size () == 0) {
							apdat_.ExecEvent (159);
							return true;
						} else {
							apdat_.ExecEvent (116, "" + vx.Size ());
							dialog_ = new SubForm (TYPE_SPONSOR_CONTRACT);
							dialog_.list1_ = apdat_.IntegerVectorToIntAry (vx);
							return Push (dialog_);
						}
					} else {
						if (apdat_.sponsors_.Size () == 0) {
							return Push (MakeDialog ("契約しているｽﾎﾟﾝｻｰ\nが一社もありません"));
						} else {
							dialog_ = new SubForm (TYPE_SPONSOR_INFO);
							dialog_.list1_ = apdat_.IntegerVectorToIntAry (apdat_.sponsors_);
							return Push (dialog_);
						}
					}
				} else if (apdat_.IsPushSoftLabel (SceneData.BUTTONSTATE_L1)) {
					// On leaving, event 240 runs once, with the name of the first sponsor in
					// STATE_CONTRACT. It does not run if no sponsor is in that state.
					if (!apdat_.CheckAlreadyEvent (240)) {
						for (int i = 0; i < apdat_.sponsorData_.Length; i++) {
							if (apdat_.sponsorData_ [i].state_ == data.SponsorData.STATE_CONTRACT) {
								apdat_.ExecEvent (240,LT(apdat_.sponsorData_ [i].name_));
								break;
							}
						}
					}
					return Pop ();
				}
			} else if (type_ == TYPE_PARTS_EQUIP) {
				// qlist1_ holds one pair per part slot: [0] is a partsData_ index or -1 for empty,
				// and [1] is the slot state. Cursor positions 0 to Length-1 are slots, Length is
				// the group row and Length+1 is the install row.
				if (null != dialog_) {
					if (dialog_.type_ == TYPE_DEVPARTS_GROUP) {
						if (dialog_.result_ != -1) {
							value1_ = dialog_.result_;
							// After a group is picked, the cursor moves from the group row to the
							// install row.
							select_++;
						}
					} else if (dialog_.type_ == TYPE_PARTS_CHANGE) {
						// -CANCELCODE_PRESSEDBUTTON means the part list was cancelled. Any other
						// value, including -1 for "no part", becomes the slot's choice, and event
						// 229 runs once when a real part is chosen.
						if (dialog_.result_ != -CANCELCODE_PRESSEDBUTTON) {
							qlist1_ [select_] [0] = dialog_.result_;
							if (qlist1_ [select_] [0] != -1 && !apdat_.CheckAlreadyEvent (229)) {
								apdat_.ExecEvent (229);
							}
						}
					} else if (dialog_.result_ == 0) {
						if (dialog_.dialogId_ == 100) {//組み込み開始
							game.Car car = apdat_.garage_ [arg1_];
							game.Group group = apdat_.groups_ [value1_];
							int pc = 0;
							int cost = 0;
							// Only slots with a nonzero state and a chosen part are written into
							// car.parts_, with ratio reset to 0. Their costs are summed for a
							// single report entry and money deduction.
							for (int i = 0; i < qlist1_.Length; i++) {
								if (qlist1_ [i] [1] == 0 || qlist1_ [i] [0] == -1) {
									continue;
								}
								data.PartsData pa = apdat_.partsData_ [qlist1_ [i] [0]];
								car.parts_ [i] [game.Car.PARTS_ID] = pa.id_;
								car.parts_ [i] [game.Car.PARTS_LEVEL] = pa.level_;
								car.parts_ [i] [game.Car.PARTS_TUNE] = pa.tuneCount_;
								car.parts_ [i] [game.Car.PARTS_RATIO] = 0;
								pc++;
								cost += pa.cost_;
							}
							apdat_.AddReport (GameData.ReportData.TYPE_FINANCE, GameData.ReportData.TYPE_EXPENCE, cost);
							apdat_.SubMoney (cost);
							apdat_.save_.ints [SceneData.INT_USER_TALK_CHARACTER] = group.GetMainTalkChara ();
							apdat_.ExecEvent (170, LT (car.name_));
							
							// StartDevelopParts receives the car index from arg1_ and the group
							// from value1_, and result_ 0 tells the parent that installation
							// started.
							apdat_.StartDevelopParts (arg1_, value1_);
							apdat_.save_.ints [45] = value1_;

							result_ = 0;
							return Pop ();
						}
						if (dialog_.dialogId_ == 101) {
							game.Car car = apdat_.garage_ [arg1_];
							// Removal empties the car's slot and marks the slot as empty with
							// state 1. list4_ starts a display counter at 1 for that slot.
							car.parts_ [select_] [game.Car.PARTS_ID] = -1;
							car.parts_ [select_] [game.Car.PARTS_LEVEL] = 0;
							car.parts_ [select_] [game.Car.PARTS_TUNE] = 0;
							car.parts_ [select_] [game.Car.PARTS_RATIO] = 0;
							car.parts_ [select_] [game.Car.PARTS_COMPLETE] = 0;
							qlist1_ [select_] [0] = -1;
							qlist1_ [select_] [1] = 1;
							
							list4_ = new int[] { select_, 1 };//ﾊﾟｰﾂ取り外しﾌｫｰﾑ表示
						}
					}
					dialog_ = null;
				}
				{
					int LN = qlist1_.Length + 2;
					if (canvas_.CheckKeyRepeat (canvas.BUTTONSTATE_LEFT)) {
						select_ = (select_ - 1 + LN) % LN;
					} else if (canvas_.CheckKeyRepeat (canvas.BUTTONSTATE_RIGHT)) {
						select_ = (select_ + 1 + LN) % LN;
					}
					if (null != list4_) {
						// The counter rises by one per call, so from 1 it passes 5 on the fifth
						// call and list4_ is dropped.
						if (++list4_ [1] > 5) {
							list4_ = null;//取り外しﾌｫｰﾑ表示が済んだらnullにする
						}
					}
					if (canvas_.CheckKeyPulse (canvas.BUTTONSTATE_CIRCLE)) {
						
						game.Car car = apdat_.garage_ [arg1_];
						if (select_ < qlist1_.Length) {
							if (qlist1_ [select_] [1] == SELSTATE_ON) {//組み込み済み
								int[] par = car.parts_ [select_];
								data.PartsData pa = apdat_.partsData_ [par [game.Car.PARTS_ID]];
								
								dialog_ = MakeDialog (LT ("<co=3c64c8><0></co>を\nマシンから取り外します", pa.name_), BUTTONSTR_HAI_IIE);
								dialog_.dialogId_ = 101;
								return Push (dialog_);
							}
							//現在装着中以外で条件を満たすパーツを収集
							Vector lst = new Vector ();
							for (int i = 0; i < apdat_.partsData_.Length; i++) {
								data.PartsData pa = apdat_.partsData_ [i];
								if (pa.state_ == data.PartsData.STATE_UNFINDED || pa.state_ == data.PartsData.STATE_FINDED) {
									continue;
								}
								//重複確認
								bool f = true;
								for (int j = 0; j < qlist1_.Length && f; j++) {
									// Empty slots and the slot being edited are skipped, so the
									// current choice stays eligible. The inner loop stops as soon
									// as a clash is found.
									if (qlist1_ [j] [0] == -1 || j == select_) {
									} else if (qlist1_ [j] [0] == pa.id_) {
										f = false;//重複
									} else {
										//系統による重複確認
										data.PartsTypeData pt = apdat_.partsData_ [qlist1_ [j] [0]].GetPartsType ();
										if (pt.id_ == pa.type_ && pt.Check (data.PartsTypeData.FLAG_UNIQUE)) {
											f = false;//重複
										}
									}
								}
								if (f) {
									lst.AddElement (new JInteger (i));
								}
							}
							// A leading -1 entry lets an occupied slot be set back to empty.
							if (qlist1_ [select_] [0] != -1) {
								lst.InsertElementAt (new JInteger (-1), 0);
							}
							if (lst.Size () == 0) {
								return Push (MakeDialog ("組み込み可能な\nﾊﾟｰﾂがありません"));
							} else {
								list4_ = null;
								dialog_ = new SubForm (TYPE_PARTS_CHANGE);
								dialog_.list1_ = apdat_.IntegerVectorToIntAry (lst);
								// The part list gets the slot's current choice in arg1_.
								dialog_.arg1_ = qlist1_ [select_] [0];
								return Push (dialog_);
							}
						} else if (select_ == qlist1_.Length) {
							//組み込みの時点での開発グループ
							list4_ = null;
							dialog_ = new SubForm (TYPE_DEVPARTS_GROUP);
							return Push (dialog_);
						} else {
							int cnt = 0;
							int cost = 0;
							// Only state-1 slots that have a part count toward the install cost.
							for (int i = 0; i < qlist1_.Length; i++) {
								if (qlist1_ [i] [1] == 1 && qlist1_ [i] [0] != -1) {
									cnt++;
									cost += apdat_.partsData_ [qlist1_ [i] [0]].cost_;
								}
							}
							// The checks run in order: first money for a positive cost, then
							// silently nothing when no slot counts, then a missing group (value1_
							// == -1).
							if (cost > 0 && apdat_.save_.lngs [SceneData.LONG_MONEY] < cost) {
								return Push (MakeDialog ("お金が足りません"));
							}
							if (cnt == 0) {
								return true;
							}
							if (value1_ == -1) {
								return Push (MakeDialog ("開発するグループが\n設定されていません"));
							}
							dialog_ = MakeDialog (LT ("<0>支払い\nパーツを組み込みます", YEN ("万円", cost)), BUTTONSTR_HAI_IIE);
							dialog_.dialogId_ = 100;//組み込み処理開始
							return Push (dialog_);
						}
					} else if (apdat_.IsPushSoftLabel (SceneData.BUTTONSTATE_SQUARE)) {
						game.Car car = apdat_.garage_ [arg1_];
						if (select_ < qlist1_.Length) {
							// Square on a fitted slot asks to remove the part. On any other slot
							// it only clears the pending choice.
							if (qlist1_ [select_] [1] == SELSTATE_ON) {//組み込み済み
								//除外→取り外し
								int[] par = car.parts_ [select_];
								data.PartsData pa = apdat_.partsData_ [par [game.Car.PARTS_ID]];
								
								dialog_ = MakeDialog (LT ("<co=3c64c8><0></co>を\nマシンから取り外します", pa.name_), BUTTONSTR_HAI_IIE);
								dialog_.dialogId_ = 101;
								return Push (dialog_);
							} else {
								qlist1_ [select_] [0] = -1;
							}
						}
					} else if (apdat_.IsPushSoftLabel (SceneData.BUTTONSTATE_L1)) {
						return Pop ();
					}
				}
			} else if (type_ == TYPE_SPONSOR_INFO) {//ｽﾎﾟﾝｻｰから
				if (null != dialog_) {
					if (dialog_.result_ == 0) {
						data.SponsorData spn = apdat_.sponsorData_ [list1_ [page_]];
						// Accepting cancels the highlighted sponsor, then event 115 runs.
						apdat_.SponsorCancel (spn);
						apdat_.ExecEvent (115);//ｽﾎﾟﾝｻｰイベント削除のフォロー
						return Pop ();
					}
					dialog_ = null;
				}
				if (canvas_.CheckKeyRepeat (canvas.BUTTONSTATE_UP)) {
					page_ = (page_ - 1 + list1_.Length) % list1_.Length;
				}
				if (canvas_.CheckKeyRepeat (canvas.BUTTONSTATE_DOWN)) {
					page_ = (page_ + 1 + list1_.Length) % list1_.Length;
				}
				if (canvas_.CheckKeyPulse (canvas.BUTTONSTATE_CIRCLE)) {
					data.SponsorData spn = apdat_.sponsorData_ [list1_ [page_]];
					dialog_ = MakeDialog (LT ("<0>との\nｽﾎﾟﾝｻｰ契約を解除します", spn.name_), BUTTONSTR_HAI_IIE);
					return Push (dialog_);
				} else if (apdat_.IsPushSoftLabel (SceneData.BUTTONSTATE_L1)) {
					return Pop ();
				}
			} else if (type_ == TYPE_CIRCUIT_INFO) {
				if (canvas_.CheckKeyRepeat (canvas.BUTTONSTATE_UP)) {
					page_ = (page_ - 1 + list1_.Length) % list1_.Length;
				} else if (canvas_.CheckKeyRepeat (canvas.BUTTONSTATE_DOWN)) {
					// This omits + Length, which is harmless because page_ is never negative here.
					page_ = (page_ + 1) % list1_.Length;
				}
				// Circle and L1 both just close this view.
				if (canvas_.CheckKeyPulse (canvas.BUTTONSTATE_CIRCLE) || apdat_.IsPushSoftLabel (SceneData.BUTTONSTATE_L1)) {
					return Pop ();
				}
			} else if (type_ == TYPE_RANK) {
				data.EntryData entr = apdat_.entryData_ [apdat_.save_.ints [SceneData.INT_TODAYENTRYDATA]];
				
				if (canvas_.CheckKeyRepeat (canvas.BUTTONSTATE_UP)) {
					// page_ toggles between two views. The scroll range is the number of teams in
					// today's entry record, with 7 rows shown.
					page_ = (page_ - 1 + 2) % 2;
				} else if (canvas_.CheckKeyRepeat (canvas.BUTTONSTATE_DOWN)) {
					page_ = (page_ + 1 + 2) % 2;
				}
				ScrollControl (entr.record_.temas_.Length, 7);
				
				// Circle is read here but has no effect.
				if (canvas_.CheckKeyPulse (canvas.BUTTONSTATE_CIRCLE)) {
				} else if (apdat_.IsPushSoftLabel (SceneData.BUTTONSTATE_L1)) {
					return Pop ();
				}
			} else if (type_ == TYPE_LABORATORY) {
				if (null != dialog_) {
					// The research group picker returns a group index, or -1 when left without a
					// choice.
					if (dialog_.result_ != -1) {
						int gindx = dialog_.result_;
						game.Group group = apdat_.groups_ [gindx];
						data.ItemData item = apdat_.itemData_ [list1_ [select_]];
						item.ChangeState (data.ItemData.STATE_RESEARCH);

						apdat_.save_.ints [SceneData.INT_USER_TALK_CHARACTER] = group.GetMainTalkChara ();
						apdat_.ExecEvent (145, LT (item.name_));

						//消費ﾘｻｰﾁ
						apdat_.SubResearch (item.researchData_);
						item.researchData_ = 0;

						group.SetMechanicWork (3, item.GetResearchTime ());
						group.mecResearch_ = item.id_;

						apdat_.ResetRoomObjects (gindx);
				
						// list2_ is indexed by item index, and a positive entry marks an item
						// shown as NEW.
						for (int i = 0; i < list2_.Length; i++) {
							//アイテム開発開始のタイミングで、新アイテムNEW！表示を消す
							if (list2_ [i] > 0) {
								apdat_.itemData_ [i].new_ = false;
							}
						}
				
						return Pop ();
					} else {
						dialog_ = null;
					}
				}
				ScrollControl (list1_.Length, 4);
		
				if (canvas_.CheckKeyPulse (canvas.BUTTONSTATE_CIRCLE)) {
					data.ItemData item = apdat_.itemData_ [list1_ [select_]];
					// The research check applies only when the item needs research data.
					if (item.researchData_ > 0 && apdat_.save_.ints [SceneData.INT_RSRCHPOINT] < item.researchData_) {
						return Push (MakeDialog ("研究データが不足しています"));
					}
					
					apdat_.ExecEvent (141, LT (item.name_));
					dialog_ = new SubForm (TYPE_RESEARCH_GROUP);
					dialog_.itemData_ = item;
					return Push (dialog_);
				} else if (apdat_.IsPushSoftLabel (SceneData.BUTTONSTATE_L1)) {
					for (int i = 0; i < list2_.Length; i++) {
						//アイテム開発開始のタイミングで、新アイテムNEW！表示を消す
						if (list2_ [i] > 0) {
							apdat_.itemData_ [i].new_ = false;
						}
					}
					return Pop ();
				}
			} else if (type_ == TYPE_PARTS_CHANGE) {
				// Each page has its own choice list in qlist1_, its own cursor in list3_ and its
				// own saved scroll offset in list4_. ScrollControl returns the updated cursor for
				// the current page.
				list3_ [page_] = ScrollControl (qlist1_ [page_].Length, 5, list3_ [page_]);
		
				int oldp = page_;
				if (canvas_.CheckKeyRepeat (canvas.BUTTONSTATE_UP)) {
					page_ = (page_ - 1 + qlist1_.Length) % qlist1_.Length;
				} else if (canvas_.CheckKeyRepeat (canvas.BUTTONSTATE_DOWN)) {
					page_ = (page_ + 1 + qlist1_.Length) % qlist1_.Length;
				}
				// On a page change, the old page's scroll offset is saved and the new page's
				// offset is restored.
				if (page_ != oldp) {
					list4_ [oldp] = scrollValue_;
					scrollValue_ = list4_ [page_];
				}

				if (canvas_.CheckKeyPulse (canvas.BUTTONSTATE_CIRCLE)) {
					// Returns the chosen entry, a partsData_ index or -1. L1 returns
					// -CANCELCODE_PRESSEDBUTTON, which the parts fitting branch treats as cancel.
					result_ = qlist1_ [page_] [list3_ [page_]];
					return Pop ();
				} else if (apdat_.IsPushSoftLabel (SceneData.BUTTONSTATE_L1)) {
					result_ = -CANCELCODE_PRESSEDBUTTON;
					return Pop ();
				}
			} else if (type_ == TYPE_TUNE_PARTS_LIST) {
				if (null != dialog_) {
					// The tuning child sets result_ to -1 after ordering work, and this list then
					// closes with result_ 0. Any other value is the part index the child was
					// showing.
					if (dialog_.result_ == -1) {
						result_ = 0;
						return Pop ();
					}
					int indx = dialog_.result_;
					// The cursor moves to that part on the current page. If the part is not found
					// there, dialog_ is cleared and input is handled normally.
					for (int i = 0; i < qlist1_ [page_].Length; i++) {
						if (qlist1_ [page_] [i] == indx) {
							list3_ [page_] = i;
							ScrollUpdate (qlist1_ [page_].Length, 6, list3_ [page_]);
							dialog_ = null;
							return true;
						}
					}
					dialog_ = null;
				}
		
				list3_ [page_] = ScrollControl (qlist1_ [page_].Length, 6, list3_ [page_]);
		
				int oldp = page_;
				if (canvas_.CheckKeyRepeat (canvas.BUTTONSTATE_UP)) {
					page_ = (page_ - 1 + qlist1_.Length) % qlist1_.Length;
				} else if (canvas_.CheckKeyRepeat (canvas.BUTTONSTATE_DOWN)) {
					page_ = (page_ + 1 + qlist1_.Length) % qlist1_.Length;
				}
				if (page_ != oldp) {
					list4_ [oldp] = scrollValue_;
					scrollValue_ = list4_ [page_];
				}
				if (canvas_.CheckKeyPulse (canvas.BUTTONSTATE_CIRCLE)) {
					if (qlist1_ [page_].Length > 0) {
						dialog_ = new SubForm (TYPE_TUNE_PARTS);
						dialog_.list1_ = qlist1_ [page_];
						dialog_.page_ = list3_ [page_];
						dialog_.value1_ = value1_;
						return Push (dialog_);
					}
				} else if (apdat_.IsPushSoftLabel (SceneData.BUTTONSTATE_L1)) {
					result_ = -CANCELCODE_PRESSEDBUTTON;
					return Pop ();
				}
			} else if (type_ == TYPE_TUNE_MACHINE_LIST) {
				if (null != dialog_) {
					// As with the part list, -1 from the child means work was ordered and this
					// list closes with result_ 0. Otherwise the scroll is refreshed around select_
					// and the call ends.
					if (dialog_.result_ == -1) {
						result_ = 0;
						return Pop ();
					}
					int indx = dialog_.result_;
					ScrollUpdate (list1_.Length, 6, select_);
					dialog_ = null;
					return true;
				}
				ScrollControl (list1_.Length, 6);
		
				if (canvas_.CheckKeyPulse (canvas.BUTTONSTATE_CIRCLE)) {
					if (list1_.Length > 0) {
						dialog_ = new SubForm (TYPE_TUNE_MACHINE);
						dialog_.list1_ = list1_;
						dialog_.page_ = select_;
						dialog_.value1_ = value1_;
						return Push (dialog_);
					}
				} else if (apdat_.IsPushSoftLabel (SceneData.BUTTONSTATE_L1)) {
					result_ = -CANCELCODE_PRESSEDBUTTON;
					return Pop ();
				}
			} else if (type_ == TYPE_TUNE_PARTS) {
				if (null != dialog_) {
					if (dialog_.result_ != -1) {
						// The picker returned a group index. The part's tuning research is
						// deducted, and the group is set to work code 6 on this part.
						game.Group group = apdat_.groups_ [dialog_.result_];
						data.PartsData item = apdat_.partsData_ [list1_ [page_]];
						//発注する
				
						int cost = item.GetTuneResearch ();
						//消費ﾘｻｰﾁ
						apdat_.SubResearch (cost);
				
						group.SetMechanicWork (6, item.GetTuneTime ());
						group.mecParts_ = item.id_;

						{//グループ開発状況リセット
							// The room reset uses value1_, the value passed down from the tuning
							// part list.
							apdat_.ResetRoomObjects (value1_);
						}
				
						apdat_.save_.ints [SceneData.INT_USER_TALK_CHARACTER] = group.GetMainTalkChara ();
						apdat_.ExecEvent (133, LT (item.name_));
						// -1 tells the parent list that work was ordered.
						result_ = -1;
						return Pop ();
					} else {
						dialog_ = null;
					}
				}
				// Event 212 runs once, before any input is read on this screen.
				if (!apdat_.CheckAlreadyEvent (212)) {
					apdat_.ExecEvent (212);
					return true;
				}
				if (canvas_.CheckKeyRepeat (canvas.BUTTONSTATE_UP)) {
					page_ = (page_ - 1 + list1_.Length) % list1_.Length;
				} else if (canvas_.CheckKeyRepeat (canvas.BUTTONSTATE_DOWN)) {
					page_ = (page_ + 1 + list1_.Length) % list1_.Length;
				}
		
				if (canvas_.CheckKeyPulse (canvas.BUTTONSTATE_CIRCLE)) {
					data.PartsData item = apdat_.partsData_ [list1_ [page_]];
					// Tuning is offered only below tuneMax_ and only when GetTunePartsGroup
					// reports no group (-1) for this part.
					if (item.tuneCount_ < item.tuneMax_ && apdat_.GetTunePartsGroup (item.id_) == -1) {
						//研究に必要なﾘｻｰﾁがあるか確認
						int cost = item.GetTuneResearch ();
						if (cost > 0 && apdat_.save_.ints [SceneData.INT_RSRCHPOINT] < cost) {
							return Push (MakeDialog ("研究データが不足しています"));
						}
				
						apdat_.ExecEvent (143, LT (item.name_));
						dialog_ = new SubForm (TYPE_TUNEUP_GROUP);
						dialog_.partsData_ = item;
						return Push (dialog_);
					}
				} else if (apdat_.IsPushSoftLabel (SceneData.BUTTONSTATE_L1)) {
					// Returning the shown part index lets the parent list restore its cursor.
					result_ = list1_ [page_];
					return Pop ();
				}
			} else if (type_ == TYPE_TUNE_MACHINE) {
				if (null != dialog_) {
					if (dialog_.result_ != -1) {
						game.Group group = apdat_.groups_ [dialog_.result_];
						data.CarData item = apdat_.carData_ [list1_ [page_]];
				
						//発注する
				
						int cost = item.GetTuneResearch (select_);
						//消費ﾘｻｰﾁ
						apdat_.SubResearch (cost);
				
						// select_ picks one of four tuning items, wrapped with Left and Right. The
						// work code is 5, and both the car and the tuning item are stored on the
						// group.
						group.SetMechanicWork (5, item.GetTuneTime (select_));
						group.mecCar_ = item.id_;
						group.mecCarTune_ = select_;

						{//グループ開発状況リセット
							apdat_.ResetRoomObjects (value1_);
						}
				
						apdat_.save_.ints [SceneData.INT_USER_TALK_CHARACTER] = group.GetMainTalkChara ();
						apdat_.ExecEvent (133, LT (item.name_));
						result_ = -1;
						return Pop ();
					} else {
						dialog_ = null;
					}
				}
		
				// Event 211 runs once, before any input is read on this screen.
				if (!apdat_.CheckAlreadyEvent (211)) {
					apdat_.ExecEvent (211);
					return true;
				}
		
				if (canvas_.CheckKeyRepeat (canvas.BUTTONSTATE_UP)) {
					page_ = (page_ - 1 + list1_.Length) % list1_.Length;
				} else if (canvas_.CheckKeyRepeat (canvas.BUTTONSTATE_DOWN)) {
					page_ = (page_ + 1 + list1_.Length) % list1_.Length;
				}
				if (canvas_.CheckKeyRepeat (canvas.BUTTONSTATE_LEFT)) {
					select_ = (select_ - 1 + 4) % 4;
				} else if (canvas_.CheckKeyRepeat (canvas.BUTTONSTATE_RIGHT)) {
					select_ = (select_ + 1 + 4) % 4;
				}
		
				// Both Circle and Triangle start tuning. The limit check uses the tuning count of
				// the selected item.
				if (canvas_.CheckKeyPulse (canvas.BUTTONSTATE_CIRCLE) || apdat_.IsPushSoftLabel(SceneData.BUTTONSTATE_TRIANGLE)) {
					data.CarData item = apdat_.carData_ [list1_ [page_]];
					if (item.tuneCount_ [select_] < item.tuneMax_ && apdat_.GetTuneCarGroup (item.id_) == -1) {
						//研究に必要なﾘｻｰﾁがあるか確認
						int cost = item.GetTuneResearch (select_);
						if (cost > 0 && apdat_.save_.ints [SceneData.INT_RSRCHPOINT] < cost) {
							return Push (MakeDialog ("研究データが不足しています"));
						}
				
						apdat_.ExecEvent (143, LT (item.name_));
						dialog_ = new SubForm (TYPE_TUNEUP_GROUP);
						dialog_.carData_ = item;
						dialog_.arg1_ = select_;
						return Push (dialog_);
					}
				} else if (apdat_.IsPushSoftLabel (SceneData.BUTTONSTATE_L1)) {
					result_ = list1_ [page_];
					return Pop ();
				}
			} else if (type_ == TYPE_RESEARCH_GROUP ||
					type_ == TYPE_DEVCAR_GROUP ||
					type_ == TYPE_TUNEUP_GROUP ||
					type_ == TYPE_DEVPARTS_GROUP) {
				if (null != dialog_) {
					// result_ 0 from dialog_ returns the highlighted group index. Any other result
					// only clears dialog_.
					if (dialog_.result_ == 0) {
						result_ = page_;
						return Pop ();
					} else {
						dialog_ = null;
					}
				}
				game.Group group = apdat_.groups_ [page_];
		
				if (canvas_.CheckKeyRepeat (canvas.BUTTONSTATE_UP)) {
					page_ = (page_ - 1 + apdat_.groups_.Length) % apdat_.groups_.Length;
				} else if (canvas_.CheckKeyRepeat (canvas.BUTTONSTATE_DOWN)) {
					page_ = (page_ + 1 + apdat_.groups_.Length) % apdat_.groups_.Length;
				}
				if (canvas_.CheckKeyPulse (canvas.BUTTONSTATE_CIRCLE)) {
					// An empty group shows a message. A group whose work is occupied runs event
					// 144 and stays on the picker.
					if (group.GetMemberNum () == 0) {
						return Push (MakeDialog ("メンバーがいません"));
					} else if (group.CheckWorkOccupy ()) {
						apdat_.ExecEvent (144);
					} else {
						// All four picker types return the highlighted group index in result_.
						if (type_ == TYPE_RESEARCH_GROUP) {
							result_ = page_;
							return Pop ();
						}
						if (type_ == TYPE_DEVCAR_GROUP) {
							result_ = page_;
							return Pop ();
						}
						if (type_ == TYPE_DEVPARTS_GROUP) {
							result_ = page_;
							return Pop ();
						}
						if (type_ == TYPE_TUNEUP_GROUP) {
							result_ = page_;
							return Pop ();
						}
					}
				} else if (apdat_.IsPushSoftLabel (SceneData.BUTTONSTATE_L1)) {
					return Pop ();
				}
			} else if (type_ == TYPE_RACE_GROUP) {
				// list1_ holds group indices, and the chosen index is returned in result_. L1
				// closes without setting result_.
				if (canvas_.CheckKeyRepeat (canvas.BUTTONSTATE_UP)) {
					page_ = (page_ - 1 + list1_.Length) % list1_.Length;
				} else if (canvas_.CheckKeyRepeat (canvas.BUTTONSTATE_DOWN)) {
					page_ = (page_ + 1 + list1_.Length) % list1_.Length;
				}
		
				game.Group group = apdat_.groups_ [list1_ [page_]];
				if (canvas_.CheckKeyPulse (canvas.BUTTONSTATE_CIRCLE)) {
					if (group.GetMemberNum () == 0) {
						return Push (MakeDialog ("メンバーがいません"));
					}
					result_ = list1_ [page_];
					return Pop ();
				} else if (apdat_.IsPushSoftLabel (SceneData.BUTTONSTATE_L1)) {
					return Pop ();
				}
			} else {
				// Types not handled here are passed on, and their result is returned.
				return UpdateReportsAndResults ();
			}
			// Reached when nothing was pushed or popped, so the form stays open.
			return true;

		}
	}
}
