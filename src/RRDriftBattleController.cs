/*
 * Runs the drift-battle tournament screen shown before each race. Initialize fills the cash and
 * name texts and wires the back and continue arrows into the navigation list. It then highlights
 * the tab for GAME_SETTINGS.TOURNAMENT_STAGE, draws a random AI car and track from that stage's
 * pools and writes them to CONST. Continue resets SESSION, marks it valid and loads the scene for
 * CONST.TRACK_TYPE, so the race uses the values set here. Back first deals with an open popup;
 * otherwise it asks before quitting a semi-final or final, or goes straight to the main menu.
 * Gamepad input is bound to these handlers while the screen is enabled and unbound when it is
 * disabled.
 */
using UnityEngine;

public class RRDriftBattleController : UIBase
{
		/// <summary>
		/// Pool of AI opponent cars for the quarter final. InitialSimulation picks one entry at
		/// random: Random.Range(0, 6) gives an index from 0 to 5, because the int upper bound is
		/// exclusive. The semi-final and final pools below are used the same way.
		/// </summary>
		private static eCarType[] QUARTER_FINAL_CAR = {eCarType.car_intenza_gs, eCarType.car_mizuchi_srz, eCarType.car_radia_helix, eCarType.car_tomahawk_600gt, eCarType.car_kodora_turbo, eCarType.car_oceana_lx};
		private static eCarType[] SEMI_FINAL_CAR = { eCarType.car_wada_r2, eCarType.car_rohr_turbo, eCarType.car_elixa_m12, eCarType.car_stinger_gts, eCarType.car_kommando_gto, eCarType.car_avaneo_turbo, eCarType.car_combusta_ls};
		private static eCarType[] FINAL_CAR = { eCarType.car_tensio_gtx, eCarType.car_hydra_gsr, eCarType.car_tomahawk_69, eCarType.car_vampire_svx, eCarType.car_kunna_zxr, eCarType.car_macero_gt, eCarType.car_namazu_gts};

		/// <summary>
		/// Track pools for each stage, indexed the same way as the car pools. With 3 quarter-final
		/// tracks, Range(0, 3) gives 0, 1 or 2.
		/// </summary>
		private static eTrack[] QUARTER_FINAL_TRACK = { eTrack.japan3, eTrack.japan2, eTrack.canyon1};
		private static eTrack[] SEMI_FINAL_TRACK = { eTrack.sanfrancisco3, eTrack.japan1, eTrack.alps2, eTrack.canyon2};
		private static eTrack[] FINAL_TRACK = { eTrack.sanfrancisco2, eTrack.alps3, eTrack.alps1, eTrack.canyon3};

		public override void Awake() {
				// Set before base.Awake runs, so any use of prefabName during base setup already
				// sees this value.
				prefabName = "DRIFT_BATTLE";
				base.Awake();
		}

		public override void Start()
		{
				base.Start();
				UISoundController.GetInstance().PlayUIMusic();
		}

		public override void Initialize() {
				Debug.Log("override -> Initialize");
				base.Initialize();

				// Buttons are registered before InitialSimulation runs, so they are already in the
				// navigation list when its last step may call OnGamePadOpen for a connected
				// controller.
				ConfigProfile();
				ConfigButton();

				InitialSimulation();
		}

		private void ConfigProfile() {
				GameObject profileValueGO = null;
				SpriteText profileValueSpriteText = null;

				profileValueGO = prefabGO.transform.FindChild("UICommonLayer/UITextLayer/PROFILE_INFO/UITextCashValue").gameObject;
				profileValueSpriteText = profileValueGO.GetComponent<SpriteText>();
				// "N0" formats with group separators and no decimals. For example, 1234567 shows
				// as 1,234,567 under an English culture.
				profileValueSpriteText.Text = GameManager.Instance.Player.Money.ToString("N0");

				profileValueGO = prefabGO.transform.FindChild("UICommonLayer/UITextLayer/PROFILE_INFO/UITextNameValue").gameObject;
				profileValueSpriteText = profileValueGO.GetComponent<SpriteText>();
				profileValueSpriteText.Text = GameManager.Instance.Player.Name;
		}

		private void ConfigButton() {
				GameObject backBtnGO = prefabGO.transform.FindChild("UICommonLayer/UIBotBar/UILeftArrowBtn").gameObject;
				UIButton backBtn = backBtnGO.GetComponent<UIButton>();
				// The handler is named by a string, so renaming OnBack or OnContinue breaks this
				// wiring without any compile error.
				backBtn.scriptWithMethodToInvoke = this;
				backBtn.methodToInvoke = "OnBack";

				GameObject leftBtnGO = backBtnGO;

				GameObject continueBtnGO = prefabGO.transform.FindChild("UICommonLayer/UIBotBar/UIRightArrowBtn").gameObject;
				UIButton continueBtn = continueBtnGO.GetComponent<UIButton>();
				continueBtn.scriptWithMethodToInvoke = this;
				continueBtn.methodToInvoke = "OnContinue";

				GameObject rightBtnGO = continueBtnGO;

				// Each arrow names the other in a different neighbour slot, which links the two
				// for pad navigation. The string names the method to run when that button is
				// current and confirmed.
				AddNavButton(rightBtnGO, new GameObject[] { leftBtnGO }, null, null, null, "OnContinue", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
				AddNavButton(leftBtnGO, null, new GameObject[] { rightBtnGO }, null, null, "OnBack", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
		}

		private void OnBack()
		{
				// While a popup is open, Back acts on the popup instead of the screen. A popup
				// whose type equals default(PopupType) is confirmed with OnDone, and any other
				// type is cancelled.
				if (PopUpController.INSTANCE.IsPopupActive(false)) {
						PopupType activePopupType = PopUpController.INSTANCE.currentPopUp;
						if (activePopupType == default(PopupType)) {
								PopUpController.INSTANCE.OnDone();
						} else {
								PopUpController.INSTANCE.OnCancel();
						}
				} else if(!PopUpController.INSTANCE.IsPopupActive(false)) {
						PlaySoundById(UISound.BACK_SOUND);

						// Leaving mid-tournament needs confirmation, and a Yes calls
						// OnQuitTournament by name. From the quarter-final stage, Back goes
						// straight to the main menu.
						if (GAME_SETTINGS.TOURNAMENT_STAGE == eTournamentStage.semi_final || GAME_SETTINGS.TOURNAMENT_STAGE == eTournamentStage.final) {
								PopUpController.INSTANCE.ShowYesNoPopup(Language.Get("gamemode_battle_mode"), Language.Get("text_quit_tournament"), this, "OnQuitTournament", null, 0, false, true);
						} else {
								StartCoroutine(LoadLevelByName(eGameState.gamestate_main_menu));
						}
				}
				else {
						PlaySoundById(UISound.LOCKED_UPGRADE);
				}  
		}
				
		private void OnContinue()
		{
				PlaySoundById(UISound.SELECTION_SOUND);
				
				// SESSION is cleared before it is marked valid, so the race starts from fresh
				// session data. The scene comes from CONST.TRACK_TYPE, which InitialSimulation set
				// unless CONST.AI_HAS_COSTUME was true.
				SESSION.Reset();
				
				SESSION.VALID = true;
				
				StartCoroutine(LoadLevelByName(TRACKS.GetSceneNameFromTrack(CONST.TRACK_TYPE)));						
		}

		private void OnQuitTournament()
		{
				PlaySoundById(UISound.SELECTION_SOUND);
				
				StartCoroutine(LoadLevelByName(eGameState.gamestate_main_menu));
		}


		private void InitialSimulation() {
				GameObject tabGO = null;
				SpriteText titleSpriteText = null;

				UIStateToggleBtn tabToggleBtn = null;

				eCarType aiCarSelected;
				eTrack trackSelected;

				// Each branch lights only the current stage tab and disables all three toggles so
				// they act as indicators. It hides the overlay texts of the opposite state, sets
				// the round title and draws the car and track from that stage's pools. Any stage
				// other than quater_final or semi_final is handled as the final.
				if (GAME_SETTINGS.TOURNAMENT_STAGE == eTournamentStage.quater_final) {
						#region Quarter Final
						tabGO = prefabGO.transform.FindChild("UIStageLayer/QUARTER_FINAL").gameObject;
						tabToggleBtn = tabGO.GetComponent<UIStateToggleBtn>();
						tabToggleBtn.SetToggleState("ON");
						tabToggleBtn.controlIsEnabled = false;

						// The quarter-final tab has a single ON and OFF text, while the semi-final
						// tab has two of each. The final tab instead switches whole FINAL_ON and
						// FINAL_OFF objects on and off.
						tabGO.transform.FindChild("OFF").gameObject.GetComponent<SpriteText>().Hide(true);

						tabGO = prefabGO.transform.FindChild("UIStageLayer/SEMI_FINAL").gameObject;
						tabToggleBtn = tabGO.GetComponent<UIStateToggleBtn>();
						tabToggleBtn.SetToggleState("OFF");
						tabToggleBtn.controlIsEnabled = false;

						tabGO.transform.FindChild("ON1").gameObject.GetComponent<SpriteText>().Hide(true);
						tabGO.transform.FindChild("ON2").gameObject.GetComponent<SpriteText>().Hide(true);

						tabGO = prefabGO.transform.FindChild("UIStageLayer/FINAL").gameObject;
						tabToggleBtn = tabGO.GetComponent<UIStateToggleBtn>();
						tabToggleBtn.SetToggleState("OFF");
						tabToggleBtn.controlIsEnabled = false;

						tabGO.transform.FindChild("FINAL_OFF").gameObject.SetActive(true);
						tabGO.transform.FindChild("FINAL_ON").gameObject.SetActive(false);

						titleSpriteText = prefabGO.transform.FindChild("UIStageLayer/UIPanelTitle").gameObject.GetComponent<SpriteText>();
						titleSpriteText.Text = Language.Get("text_tournament_round1");

						// Reseeding with the frame count varies the picks between visits. Two
						// visits that reach this line on the same frame count draw the same car
						// and track.
						UnityEngine.Random.seed = Time.frameCount;

						// For example, Range results of 2 for the car and 1 for the track give
						// car_radia_helix on japan2.
						aiCarSelected = QUARTER_FINAL_CAR[UnityEngine.Random.Range(0, QUARTER_FINAL_CAR.Length)];
						trackSelected = QUARTER_FINAL_TRACK[UnityEngine.Random.Range(0, QUARTER_FINAL_TRACK.Length)];
						#endregion
				} else if (GAME_SETTINGS.TOURNAMENT_STAGE == eTournamentStage.semi_final) {
						#region Semi Final
						tabGO = prefabGO.transform.FindChild("UIStageLayer/QUARTER_FINAL").gameObject;
						tabToggleBtn = tabGO.GetComponent<UIStateToggleBtn>();
						tabToggleBtn.SetToggleState("OFF");
						tabToggleBtn.controlIsEnabled = false;

						tabGO.transform.FindChild("ON").gameObject.GetComponent<SpriteText>().Hide(true);

						tabGO = prefabGO.transform.FindChild("UIStageLayer/SEMI_FINAL").gameObject;
						tabToggleBtn = tabGO.GetComponent<UIStateToggleBtn>();
						tabToggleBtn.SetToggleState("ON");
						tabToggleBtn.controlIsEnabled = false;

						tabGO.transform.FindChild("OFF1").gameObject.GetComponent<SpriteText>().Hide(true);
						tabGO.transform.FindChild("OFF2").gameObject.GetComponent<SpriteText>().Hide(true);

						tabGO = prefabGO.transform.FindChild("UIStageLayer/FINAL").gameObject;
						tabToggleBtn = tabGO.GetComponent<UIStateToggleBtn>();
						tabToggleBtn.SetToggleState("OFF");
						tabToggleBtn.controlIsEnabled = false;

						tabGO.transform.FindChild("FINAL_OFF").gameObject.SetActive(true);
						tabGO.transform.FindChild("FINAL_ON").gameObject.SetActive(false);

						titleSpriteText = prefabGO.transform.FindChild("UIStageLayer/UIPanelTitle").gameObject.GetComponent<SpriteText>();
						titleSpriteText.Text = Language.Get("text_tournament_round2");

						UnityEngine.Random.seed = Time.frameCount;

						aiCarSelected = SEMI_FINAL_CAR[UnityEngine.Random.Range(0, SEMI_FINAL_CAR.Length)];
						trackSelected = SEMI_FINAL_TRACK[UnityEngine.Random.Range(0, SEMI_FINAL_TRACK.Length)];
						#endregion
				} else {
						#region Final
						tabGO = prefabGO.transform.FindChild("UIStageLayer/QUARTER_FINAL").gameObject;
						tabToggleBtn = tabGO.GetComponent<UIStateToggleBtn>();
						tabToggleBtn.SetToggleState("OFF");
						tabToggleBtn.controlIsEnabled = false;

						tabGO.transform.FindChild("ON").gameObject.GetComponent<SpriteText>().Hide(true);

						tabGO = prefabGO.transform.FindChild("UIStageLayer/SEMI_FINAL").gameObject;
						tabToggleBtn = tabGO.GetComponent<UIStateToggleBtn>();
						tabToggleBtn.SetToggleState("OFF");
						tabToggleBtn.controlIsEnabled = false;

						tabGO.transform.FindChild("ON1").gameObject.GetComponent<SpriteText>().Hide(true);
						tabGO.transform.FindChild("ON2").gameObject.GetComponent<SpriteText>().Hide(true);

						tabGO = prefabGO.transform.FindChild("UIStageLayer/FINAL").gameObject;
						tabToggleBtn = tabGO.GetComponent<UIStateToggleBtn>();
						tabToggleBtn.SetToggleState("ON");
						tabToggleBtn.controlIsEnabled = false;

						tabGO.transform.FindChild("FINAL_OFF").gameObject.SetActive(false);
						tabGO.transform.FindChild("FINAL_ON").gameObject.SetActive(true);

						titleSpriteText = prefabGO.transform.FindChild("UIStageLayer/UIPanelTitle").gameObject.GetComponent<SpriteText>();
						titleSpriteText.Text = Language.Get("text_tournament_round3");

						UnityEngine.Random.seed = Time.frameCount;

						aiCarSelected = FINAL_CAR[UnityEngine.Random.Range(0, FINAL_CAR.Length)];
						trackSelected = FINAL_TRACK[UnityEngine.Random.Range(0, FINAL_TRACK.Length)];
						#endregion
				}

				Debug.Log("Selected Car: " + aiCarSelected + " Selected Track: " + trackSelected);

				// The player's car is always refreshed. The AI car and track are overwritten only
				// when CONST.AI_HAS_COSTUME is false; otherwise CONST keeps its existing values
				// and the random picks are only logged.
				CONST.CAR_TYPE = GameManager.Instance.Player.GetCurrentCar();
				if (CONST.AI_HAS_COSTUME == false) {
						CONST.AICAR_TYPE = aiCarSelected;
						CONST.TRACK_TYPE = trackSelected;
				}

				if (RRInput.AnyActiveController()) {
						OnGamePadOpen();
				}
		}

		protected override void OnEnableImpl() {
				// Every binding added here is removed in OnDisableImpl. OnBack is bound to both
				// cancel and device back, so both inputs behave like the on-screen back arrow.
				RRInput.Instance.BindNavigateEvent(this.OnChangeNavigation);
				RRInput.Instance.BindOkEvent(this.OnItemSelect);
				RRInput.Instance.BindUpdateEvent(this.OnXperiaUpdate);	
				RRInput.Instance.BindCancelEvent(this.OnBack);
				RRInput.Instance.BindDeviceBackEvent(this.OnBack);
		}

		protected override void OnDisableImpl() {
				RRInput.Instance.UnbindNavigateEvent(this.OnChangeNavigation);
				RRInput.Instance.UnbindOkEvent(this.OnItemSelect);
				RRInput.Instance.UnbindUpdateEvent(this.OnXperiaUpdate);
				RRInput.Instance.UnbindCancelEvent(this.OnBack);	
				RRInput.Instance.UnbindDeviceBackEvent(this.OnBack);	
		}

		private void OnItemSelect() {
				// Confirm runs the current nav button's callback through SendMessage on this
				// object, so the stored name must match a method here, such as OnContinue.
				if(CanUseCaurrentNav && CanBeActiveNav()) {
						SendMessage (currentNav.callBack);
				}
		}

		private void OnChangeNavigation(RRInput.eInputNavigation direction) {
				// A plain button losing focus is switched off, and a newly focused plain button is
				// switched on. Toggle buttons keep their state, and moving from one toggle to
				// another selects the new toggle at once. A direction with no neighbour only
				// prints a message.
				if (CanUseCaurrentNav && CanBeActiveNav() && navButtonList.Count > 0) {
						UIButtonNavigation nav = GetNavigationObject(currentNav.owner, direction);
						if (nav != null) {
								UIStateToggleBtn toggle = currentNav.owner.GetComponent<UIStateToggleBtn> ();
								if (toggle) {
								} else {
										SetUIControlState (currentNav.owner, false);
								}
								currentNav = nav;

								UIStateToggleBtn toggle1 = currentNav.owner.GetComponent<UIStateToggleBtn> ();
								if (toggle1) {
										if (toggle) {
												OnItemSelect ();
										}
								} else {
										SetUIControlState (currentNav.owner, true);
								}	
						} else {
								print ("OnChangeNavigation -> " + direction.ToString () + " no Nav!");
						}
				}
		}
}
