// The tournament's screens and the match settings, as their scene files hold them: team select,
// match settings, group draw, group table and knockout bracket.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// The order of these eight names sets both the field popup's handler numbers and the
	/// carousel's positions. The first name is wired to onFutsalField1Clicked and sits at x 0.
	/// </summary>
	static readonly string[] Fields = { "Futsal06Night", "Futsal05Night", "Futsal04Day", "Futsal04Night", "Futsal03Day", "Futsal03Night", "Futsal01Night", "Futsal02Night" };

	static void TournamentScenes()
	{
		Add("TeamSelectScene", TeamSelect);
		Add("GameSettingsScene", GameSettings);
		Add("GroupsScene", Groups);
		Add("TournamentScene", Tournament);
		Add("KnockOutScene", KnockOut);
	}

	/// <summary>
	/// Marks the object as an asset through EngineLoop and returns it, so each prefab builder can
	/// end with one call.
	/// </summary>
	static GameObject Asset(GameObject go) { EngineLoop.MakeAsset(go); return go; }

	/// <summary>A team's flag button: the flag, the click, its short name and its difficulty.</summary>
	static GameObject TeamButtonPrefab()
	{
		GameObject b = Kit.Obj("TeamButton");
		b.AddComponent<UITexture>();
		b.AddComponent<UIEventListener>();
		b.AddComponent<BoxCollider>();
		Kit.Label("Label", b);
		Kit.Label("DifLabel", b);
		return Asset(b);
	}

	/// <summary>A team's row: its name, its flag and the marks of the player's team.</summary>
	static GameObject NameLabelPrefab()
	{
		GameObject l = Kit.Obj("teamNameLabel");
		Kit.Label("Label", l);
		Kit.Add<UITexture>("Flag", l);
		Kit.Add<UITexture>("SelectedTexture", l, false);
		Kit.Add<UITexture>("GradientTexture", l, false);
		return Asset(l);
	}

	/// <summary>
	/// Makes count child panels, each named name followed by a letter from A, spaced 700 units
	/// apart along x. For example, Group with a count of 8 gives GroupA at 0 through GroupH at
	/// 4900.
	/// </summary>
	static List<GameObject> Panels(GameObject parent, string name, int count)
	{
		return Enumerable.Range(0, count).Select(i =>
		{
			GameObject p = Kit.Obj(name + (char)('A' + i), parent);
			p.transform.localPosition = new Vector3(700 * i, 0, 0);
			return p;
		}).ToList();
	}

	static void TeamSelect()
	{
		TeamSelectScript t = Kit.Add<TeamSelectScript>("TeamSelect");
		t.teamButtonPrefab = TeamButtonPrefab();
		t.mScrollView = Kit.Add<UIScrollView>("ButtonPanel", t.gameObject);
		// The scroll view's own object doubles as the button panel, so the choose label and
		// texture are children of the scrolled object.
		t.mButtonPanel = t.mScrollView.gameObject;
		t.mChooseText = Kit.Label("ChooseLabel", t.mButtonPanel);
		t.mChooseTexture = Kit.Add<UITexture>("ChooseTexture", t.mButtonPanel);
		t.mScrollSound = Kit.Sound("ScrollSound", t.gameObject);
		Back();
	}

	static void GameSettings()
	{
		GameSettingsSceneScript s = Kit.Add<GameSettingsSceneScript>("GameSettings");
		GameObject g = s.gameObject;
		s.mOwnFlag = Kit.Add<UITexture>("OwnFlag", g);
		s.mOpposingFlag = Kit.Add<UITexture>("OpposingFlag", g);
		s.mOwnLabel = Kit.Label("OwnLabel", g);
		s.mOpposingLabel = Kit.Label("OpposingLabel", g);
		s.mOwnTeamButton = Kit.Button("OwnTeamButton", g, s, "onOwnTeamPanelClicked", "OWN TEAM").GetComponent<UIButton>();
		s.mOpposingTeamButton = Kit.Button("OpposingTeamButton", g, s, "onOpposingTeamPanelClicked", "OPPONENT").GetComponent<UIButton>();
		s.mTeamButtonPrefab = TeamButtonPrefab();
		s.mPopupTeamButtonPanel = Kit.Obj("TeamPopup", g, false);
		s.mPopupTeamScrollView = Kit.Add<UIScrollView>("TeamScrollView", s.mPopupTeamButtonPanel).gameObject;
		// The ball labels are the strings 1 to 8; they serve both as popup button labels and as
		// the ball carousel's child names.
		string[] balls = Enumerable.Range(1, 8).Select(i => i.ToString()).ToArray();
		s.mPopupFieldButtonPanel = Popup(s, "FieldPopup", "onFutsalField{0}Clicked", Fields);
		s.mPopupBallButtonPanel = Popup(s, "BallPopup", "onBall{0}Clicked", balls);
		s.mFieldsList = Carousel(g, "FieldScrollView", Fields);
		// The scroll view object is recovered as the parent of the first carousel child, so this
		// relies on Carousel returning at least one child.
		s.mFieldScrollView = s.mFieldsList[0].transform.parent.gameObject;
		s.mBallsList = Carousel(g, "BallScrollView", balls);
		s.mBalldScrollView = s.mBallsList[0].transform.parent.gameObject;
		s.mFieldScrollViewButton = Kit.Button("FieldButton", g, s, "onFieldSelectPanelClicked", "PITCH").GetComponent<UIButton>();
		s.mBalldScrollViewButton = Kit.Button("BallButton", g, s, "onBallSelectPanelClicked", "BALL").GetComponent<UIButton>();
		s.mScrollSound = Kit.Sound("ScrollSound", g);
		s.mCupTexture = Kit.Add<UITexture>("CupTexture", g, false).gameObject;
		s.mBlackTexture = Kit.Add<UITexture>("BlackTexture", g).gameObject;
		Kit.Button("PlayButton", g, s, "onPlayClicked", "PLAY");
		Back();
	}

	/// <summary>A popup of eight choices, the i-th wired to handler i.</summary>
	static GameObject Popup(MonoBehaviour s, string name, string handler, string[] labels)
	{
		GameObject p = Kit.Obj(name, s.gameObject, false);
		// Button and handler numbers start at 1 while labels are indexed from 0. For example,
		// FieldPopup3 calls the handler formatted with 3 and shows labels[2]. The number of
		// buttons follows the length of labels.
		for (int i = 1; i <= labels.Length; i++) Kit.Button(name + i, p, s, string.Format(handler, i), labels[i - 1]);
		return p;
	}

	/// <summary>A row of pictures that centres on one; each picture's button shows it can be tapped.</summary>
	static List<GameObject> Carousel(GameObject parent, string name, string[] children)
	{
		// Each child is named after its string and placed 300 units apart along x under one scroll
		// view that centres on a child. The returned list keeps the strings' order, so index i
		// matches children[i].
		GameObject v = Kit.Obj(name, parent);
		v.AddComponent<UIScrollView>();
		v.AddComponent<UICenterOnChild>();
		return children.Select((c, i) =>
		{
			GameObject o = Kit.Obj(c, v);
			o.transform.localPosition = new Vector3(300 * i, 0, 0);
			o.AddComponent<UIButton>();
			return o;
		}).ToList();
	}

	static void Groups()
	{
		GroupsSceneScript s = Kit.Add<GroupsSceneScript>("Groups");
		// Eight group panels, GroupA to GroupH, are placed directly under the scene object, with
		// no scroll view.
		s.mGroupPanels = Panels(s.gameObject, "Group", 8);
		s.mNameLabelPrefab = NameLabelPrefab();
		s.dbManager = Database();
		Kit.Button("RandomButton", s.gameObject, s, "onRandomClicked", "RANDOM");
		Kit.Button("ResetButton", s.gameObject, s, "onResetClicked", "RESET");
		Kit.Button("NextButton", s.gameObject, s, "onNextClicked", "NEXT");
		Back();
	}

	static void Tournament()
	{
		TournamentScript s = Kit.Add<TournamentScript>("Tournament");
		GameObject g = s.gameObject;
		s.dbManager = Database();
		s.mGroupsScrollView = Kit.Obj("GroupsScrollView", g);
		s.mGroupsScrollView.AddComponent<UIScrollView>();
		s.mGroupsScrollView.AddComponent<UICenterOnChild>();
		// Unlike in Groups, these panels sit inside a scroll view with UICenterOnChild, so
		// scrolling settles with one group centred.
		s.mGroupPanels = Panels(s.mGroupsScrollView, "Group", 8);
		s.mNameLabelPrefab = NameLabelPrefab();
		// The flag prefab is a separate Kit.Prefab object carrying only a texture, not a panel of
		// this scene.
		s.flagPrefab = Kit.Prefab("Flag");
		s.flagPrefab.AddComponent<UITexture>();
		s.mStartButton = Kit.Button("StartButton", g, s, "onStartClick", "START");
		Kit.Button("MenuButton", g, s, "onBackClicked", "BACK");
		s.mPopup = Kit.Obj("Popup", g, false);
		s.mPopuplabel = Kit.Label("PopupLabel", s.mPopup);
		Kit.Button("OkButton", s.mPopup, s, "onPopupOkClicked", "OK");
		s.mScrollSound = Kit.Sound("ScrollSound", g);
		// The popup goes to the back handler as its tournament popup; no continue popup is passed
		// here.
		Back(null, s.mPopup);
	}

	static void KnockOut()
	{
		KnockOutSceneScript s = Kit.Add<KnockOutSceneScript>("KnockOut");
		GameObject g = s.gameObject;
		s.dbManager = Database();
		// Makes sixteen match panels, Match1 to Match16. Each has two score labels and two team
		// textures (Team1, Team2), and each team texture holds its own SelectedTexture child.
		s.mMatchPanels = Enumerable.Range(1, 16).Select(i =>
		{
			GameObject p = Kit.Obj("Match" + i, g);
			Kit.Label("Score1", p);
			Kit.Label("Score2", p);
			foreach (string t in new[] { "Team1", "Team2" }) Kit.Add<UITexture>("SelectedTexture", Kit.Add<UITexture>(t, p).gameObject, false);
			return p;
		}).ToList();
		s.mStartButton = Kit.Button("StartButton", g, s, "onStartClick", "START");
		// The back button's click goes to onBackClick on a newly made BackButtonScript rather than
		// on the scene script; this Back call passes no popups.
		s.mBackButton = Kit.Button("MenuButton", g, Back(), "onBackClick", "BACK");
		s.mQuitButton = Kit.Button("QuitButton", g, s, "onQuitClicked", "QUIT");
		// The quit button is created and then immediately deactivated with SetActive(false).
		s.mQuitButton.SetActive(false);
	}
}
