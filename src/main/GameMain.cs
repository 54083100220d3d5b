using form;
using surface;

namespace main
{
	/**
	 * ゲームの開始: データとリソースを読み込み、タイトルを出す
	 */
	public class GameMain
	{
		public GameMain()
		{
			AppData apdat = AppData.GetInstance();
			apdat.LoadData();
			apdat.LoadResources();
			FormManager formMan = FormManager.GetInstance();
			GameView.GetInstance();
			apdat.frmTitle_ = new TitleForm();
			apdat.frmRoom_ = new RoomForm();
			apdat.frmRace_ = new RaceForm();
			formMan.Push(apdat.frmTitle_);
			apdat.frmTitle_.Init();
		}

		/**
		 * 1フレーム進める
		 * @return false ゲーム終了
		 */
		public bool Frame()
		{
			return FormManager.GetInstance().Frame();
		}
	}
}
