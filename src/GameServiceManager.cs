/*
 * Wraps Google Play Games sign-in, achievements, leaderboards, profile avatars and cloud saves for
 * the game, exposed through a single scene-wide instance. Most public calls check or trigger
 * sign-in first and then report results through optional bool callbacks. Leaderboard pages,
 * achievement completion flags, user profiles and avatar sprites are cached in dictionaries, and
 * cached pages let player ranks be recomputed locally. Cloud save and load share one chain of
 * select, open, then write or read callbacks, and the isSaving flag decides which branch runs. The
 * "coverInteract" object is raised at the start of that chain, and each final callback quits it.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Advertisements;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;

/// <summary>
/// Persistent service component; the first instance to wake becomes Instance and sets up the Play
/// Games client.
/// </summary>
public class GameServiceManager : MonoBehaviour {
	/// <summary>
	/// Set in Awake by the first instance; later copies destroy their own GameObject rather than
	/// replace it.
	/// </summary>
	public	static GameServiceManager	Instance;

	public 	CharacterData playerInfo;

	/// <summary>
	/// Profiles keyed by user id; filled by LoadUserProfile, where the first profile stored for an
	/// id is kept.
	/// </summary>
	Dictionary<string, IUserProfile>	profileCache;
	Dictionary<string, Sprite>			profileIconCache;
	Dictionary<string, bool>			profileIconIsLoading;

	/// <summary>
	/// Leaderboard pages keyed by board id; a null value marks a request sent by LoadRanking whose
	/// result has not yet arrived.
	/// </summary>
	Dictionary<string, GooglePlayGames.BasicApi.LeaderboardScoreData>	leaderboardCache;
	/// <summary>
	/// Player's rank from the last LoadRankFromLeaderboard page, or 0 if the player was not on it.
	/// </summary>
	int currentRank = 0;

	/// <summary>
	/// Chooses the write or the read branch in OnSavedGameOpened and the filename rule in
	/// OnSavedGameSelected; set by OpenCloudSaveData and OpenCloudLoadData.
	/// </summary>
	bool	isSaving;
	double	totalPlayTime = 0;
	/// <summary>
	/// Static, so other code can check for a pending authentication without a reference to the
	/// instance; true only while Authenticate's callback is pending.
	/// </summary>
	public	static	bool	_waitingForAuthenticate = false;

	/// <summary>
	/// Achievement id to completed flag; a true entry lets UnlockAchievement skip the server
	/// report.
	/// </summary>
	private Dictionary<string, bool> achievementCache;

	/// <summary>
	/// The flag is reset even on a duplicate that is about to be destroyed.
	/// </summary>
	void Awake () {
		_waitingForAuthenticate = false;

		// Only the first instance runs InitBuild, so the Play Games platform is configured and
		// activated once.
		if (Instance == null) {
			Instance	= this;
			InitBuild ();
		}
		else
			Destroy(gameObject);
	}

	void Start () {
	}
	
	void Update () {
	
	}

	/// <summary>
	/// Creates the caches and activates Play Games; this must run before any sign-in or Social
	/// call, because those calls go to whatever platform is active.
	/// </summary>
	public	void  InitBuild () {
		this.profileCache		= new Dictionary<string, IUserProfile>();
		this.profileIconCache	= new Dictionary<string, Sprite>();
		this.profileIconIsLoading	= new Dictionary<string, bool> ();

		// Placeholder player data until SettingPlayerInfo fills in the signed-in user.
		playerInfo	= new CharacterData(false);
		if(SettingData.Instance != null)
			playerInfo.flagCode	= SettingData.Instance.nationFlagCode;
		// recommended for debugging:
		GooglePlayGames.BasicApi.PlayGamesClientConfiguration config = new GooglePlayGames.BasicApi.PlayGamesClientConfiguration.Builder()           
			.EnableSavedGames()
			.Build();

		// The configuration with saved games enabled must be installed before Activate, or the
		// SavedGame client used by the cloud save methods is not set up.
		PlayGamesPlatform.InitializeInstance(config);
        // Activate the Google Play Games platform
        PlayGamesPlatform.DebugLogEnabled = true;
        // Activate makes Play Games the Social.Active platform, which the Social.* calls and the
        // casts of Social.Active and Social.localUser to Play Games types in this class depend on.
        PlayGamesPlatform.Activate();

		achievementCache = new Dictionary<string, bool>();
	}

	/// <summary>
	/// Copies identity from the authenticated local user, so call it only after sign-in succeeds.
	/// The player id set here is what rank lookups match against leaderboard entries.
	/// </summary>
	public	void	SettingPlayerInfo () {
		if(playerInfo == null)
			playerInfo	= new CharacterData(false);

		playerInfo.name			= Social.localUser.userName;
		playerInfo.id			= Social.localUser.id;
		// The cast holds only while Play Games is the active platform.
		playerInfo.avatarURL	= ((PlayGamesLocalUser)Social.localUser).AvatarURL;
		playerInfo.equippedItemList	= DataClass.Instance.userData.equippedItemList;
		playerInfo.flagCode = SettingData.Instance.nationFlagCode;

		// Starts downloading the avatar so the sprite is cached by the time the UI asks for it.
		LoadProfileIcon (playerInfo.avatarURL);
	}

	/// <summary>
	/// Calls back true at once when already authenticated; otherwise it runs authentication and
	/// passes on its result. The callback may fire later, from the platform's callback.
	/// </summary>
	public	void SignIn(System.Action<bool> callback = null)
	{
		if (!PlayGamesPlatform.Instance.IsAuthenticated()) {
			_waitingForAuthenticate = true;
			Social.localUser.Authenticate((bool success) =>
				{
					_waitingForAuthenticate = false;
					if (success) {
						SettingPlayerInfo ();
					}

 					// Achievement flags are loaded after every authentication attempt, whether it
 					// succeeded or failed.
 					LoadAchievement();

					if (callback != null)
						callback(success);
				});
		} else {
			if (callback != null)
				callback(true);
		}
	}

	public	void SignOut ()
	{
		if (PlayGamesPlatform.Instance.IsAuthenticated ()) {
			PlayGamesPlatform.Instance.SignOut ();
		}
	}

	public	bool IsAuthenticated ()
	{
		return PlayGamesPlatform.Instance.IsAuthenticated ();
	}

	#region LeaderboardUI
	/// <summary>
	/// Signs in first if needed; if sign-in fails, nothing is shown and nothing is reported.
	/// </summary>
	public	void ShowLeaderboardUI (string boardID = null)
	{
		if (IsAuthenticated()) {
			LeaderboardUI (boardID);
		} else {
			SignIn((bool success) =>
				{
					if(success)
						LeaderboardUI (boardID);
				});
		}
	}
	
	void LeaderboardUI (string boardID = null)
	{
		// A null or empty id shows the general leaderboard UI; an id opens that board directly.
		if(string.IsNullOrEmpty(boardID)) {
			Social.ShowLeaderboardUI();
		} else {
			PlayGamesPlatform.Instance.ShowLeaderboardUI(boardID);
		}
	}
	#endregion
	#region AchievementUI
	public	void ShowAchievementsUI ()
	{
		if (IsAuthenticated()) {
			Social.ShowAchievementsUI();
		} else {
			SignIn((bool success) =>
				{
					if(success)
						Social.ShowAchievementsUI();
				});
		}
	}

	/// <summary>
	/// Reports an achievement as fully complete, with progress 100. It calls back false without a
	/// network call when signed out.
	/// </summary>
	public	void UnlockAchievement (string achievementID, System.Action<bool> callback = null)
	{
		if (!IsAuthenticated()) {
			if (callback != null)
				callback(false);
			
			return;
		}
		// An id already known as completed calls back true without contacting the server.
		if (achievementCache.ContainsKey (achievementID) && achievementCache [achievementID]) {
			if (callback != null)
				callback(true);
			return;
		}

		// A failed report stores false, so the next call tries again instead of short-circuiting.
		Social.ReportProgress(achievementID, 100, (bool success) => {
			if (achievementCache.ContainsKey (achievementID))
				achievementCache [achievementID] = success;
			else
				achievementCache.Add(achievementID, success);
			if (callback != null)
				callback(success);
		});
	}
	
	/// <summary>
	/// Sends the step straight to Play Games. It does no sign-in check and leaves achievementCache
	/// unchanged.
	/// </summary>
	public	void IncrementAchievement (string achievementID, int step, System.Action<bool> callback = null)
	{
		PlayGamesPlatform.Instance.IncrementAchievement(achievementID, step, (bool success) => {
			if (callback != null)
				callback(success);
		});
	}
	#endregion
	#region  Leadboard
	/// <summary>
	/// Calls back false immediately when signed out; otherwise it passes on the platform's result.
	/// </summary>
	public	void	ReportScore (long score, string leaderboardID, System.Action<bool> callback = null)
	{
		if (!IsAuthenticated()) {
			if (callback != null)
				callback (false);
			
			return;
		}

		Social.ReportScore(score, leaderboardID, (bool success) => {
			if (callback != null)
				callback(success);
		});
	}

	/// <summary>
	/// Asks for a page of up to 25 daily public scores centred on the player; the result lands in
	/// leaderboardCache through OnLoadRankingcomplete.
	/// </summary>
	public	void	LoadRanking (string leaderboardID)
	{
		if (this.leaderboardCache == null) {
			this.leaderboardCache	= new Dictionary<string, GooglePlayGames.BasicApi.LeaderboardScoreData> ();
		}

		// Null marks the request as pending; UpdatePlayerScoreCachedLeaderboard treats this state
		// as "no data yet" and removes the key.
		this.leaderboardCache [leaderboardID]	= null;

		PlayGamesPlatform.Instance.LoadScores(
			leaderboardID,
			GooglePlayGames.BasicApi.LeaderboardStart.PlayerCentered,
			25,
			GooglePlayGames.BasicApi.LeaderboardCollection.Public,
			GooglePlayGames.BasicApi.LeaderboardTimeSpan.Daily,
			OnLoadRankingcomplete);
	}

	/// <summary>
	/// Stored under the id reported by the result, replacing the pending null that LoadRanking put
	/// under that key.
	/// </summary>
	void OnLoadRankingcomplete (GooglePlayGames.BasicApi.LeaderboardScoreData data)
	{
		this.leaderboardCache [data.Id]	= data;
	}

	public	GooglePlayGames.BasicApi.LeaderboardScoreData	GetLeaderboardCache (string leaderboardId) {
		if (this.leaderboardCache == null || !this.leaderboardCache.ContainsKey (leaderboardId)) {
			return null;
		}

		return this.leaderboardCache [leaderboardId];
	}

	/// <summary>
	/// Merges a new score into the cached page and returns the player's recomputed rank, or -1 when
	/// there is no usable page or player score. scoreOrderType 0 means lower is better; any other
	/// value means higher is better. A cached PlayerScore of 0 counts as unset. Example with type
	/// 0: cached 120, new 100, so 100 is kept.
	/// </summary>
	public	int UpdatePlayerScoreCachedLeaderboard (string leaderboardId, long score, int scoreOrderType) {
		if (this.leaderboardCache == null) {
			this.leaderboardCache	= new Dictionary<string, GooglePlayGames.BasicApi.LeaderboardScoreData> ();
		}

		if (!this.leaderboardCache.ContainsKey (leaderboardId)) {
			//no data
			return -1;
		}

		//내아이디에 해당하는 유저가 없는경우(최초 플레이 또는 점수자체가 등록이 되지 않아 순위권에 없었던 경우) 내 순위를 추가한다

		//최초플레이
		if (this.leaderboardCache [leaderboardId] == null) {
			this.leaderboardCache.Remove (leaderboardId);
			return -1;
		}

		if (this.leaderboardCache [leaderboardId].PlayerScore == null) {
			return -1;
		}

		// Only a better score replaces the cached one, so the cache keeps the player's best value.
		if (this.leaderboardCache [leaderboardId].PlayerScore.value == 0) {
			this.leaderboardCache [leaderboardId].PlayerScore.value	= score;
		} else if ((scoreOrderType == 0 && this.leaderboardCache [leaderboardId].PlayerScore.value > score) ||
			(scoreOrderType == 1 && this.leaderboardCache [leaderboardId].PlayerScore.value < score)) {
			this.leaderboardCache [leaderboardId].PlayerScore.value	= score;
		}

		// Missing scores become an empty array, so the loop below runs zero times.
		IScore[] arr = (this.leaderboardCache [leaderboardId].Scores != null) ? this.leaderboardCache [leaderboardId].Scores : new IScore[0];

		// minRank becomes the best positive rank on the page, used as the rank of the top entry.
		// The first entry seeds it even when its rank is 0; later entries replace it only with a
		// smaller positive rank.
		int minRank = -1;
		bool isPlayerInPage = false;
		for (int i = 0; i < arr.Length; i++) {
			if (arr [i] == null) {
				continue;
			}

			//순위권에 있는 경우
			if (arr [i].userID == playerInfo.id) {
				// The player's entry on the page takes the merged best value before sorting.
				arr [i].value = this.leaderboardCache [leaderboardId].PlayerScore.value;
				isPlayerInPage = true;
			}

			//순위값 체크
			if (minRank == -1 || (minRank > arr [i].rank && arr [i].rank > 0)) { //순위가 0인 경우는 데이터가 없는경우 이므로 제외
				minRank = arr [i].rank;
			}
		}

		// When the player is not on the page, their score is appended so it takes part in the sort
		// and rank count.
		if (!isPlayerInPage) {
			//안에 정보가 없었으므로 추가시킴
			this.leaderboardCache [leaderboardId].AddScore (this.leaderboardCache [leaderboardId].PlayerScore as GooglePlayGames.PlayGamesScore);
			arr	= this.leaderboardCache [leaderboardId].Scores;

			//내 순위가 순위권 최소 순위보다 적은 경우 최소순위값을 수정
			if (this.leaderboardCache [leaderboardId].PlayerScore.rank < minRank && this.leaderboardCache [leaderboardId].PlayerScore.rank > 0) { //유효한 순위가 아닌경우 제외
				minRank	= this.leaderboardCache [leaderboardId].PlayerScore.rank;
			}
		}


		//	순위 새로 계산(점수를 기준으로하니 구글에서는 순위를 잘못 계산함)

		if (scoreOrderType == 0) {
			//적은게 좋으니 낮은점수값을 기준으로 함
			arr = arr.OrderBy (element => element.value).ToArray ();
		} else {
			// Any order type other than 0 sorts the highest value first. Ranks below are then
			// counted over values, not taken from the server's rank fields.
			arr	= arr.OrderByDescending (element => element.value).ToArray ();
		}

		// A page with no positive rank starts counting at 1.
		if (minRank <= 0) {
			minRank	= 1;
		}

		// Dense ranking: equal values share a rank, and each new value adds one. Example with
		// higher-is-better, base 5 and values 100, 90, 90, 80: the ranks are 5, 6, 6, 7, so a
		// player at 90 gets 6.
		long	preValue	= arr [0].value;
		for (int i = 0; i < arr.Length; i++) {
			if (arr [i].value != preValue) {
				minRank ++;
			}
			if (arr [i].userID == playerInfo.id) {
				return minRank;
			}

			preValue	= arr [i].value;
		}

		// Reached only if the player's id never matches a sorted entry: no player score.
		return -1;
	}

	//내 점수를 Adjust와 상관없이 캐시에 등록된 데이터만 참조하여 계산한 순위를 구한다
	public	IScore GetScoreDataFromCachedLeaderboard (string leaderboardId, int rank, int scoreOrderType) {
		// Returns the entry at the given rank, using the same base and dense ranking as
		// UpdatePlayerScoreCachedLeaderboard but without merging the player's score. It returns
		// null when there is no page, no scores, or no entry at that rank.
		if (this.leaderboardCache == null) {
			this.leaderboardCache	= new Dictionary<string, GooglePlayGames.BasicApi.LeaderboardScoreData> ();
		}

		if (!this.leaderboardCache.ContainsKey (leaderboardId)) {
			return null;
		}

		if (this.leaderboardCache [leaderboardId] == null) {
			this.leaderboardCache.Remove (leaderboardId);
			return null;
		}

		if (this.leaderboardCache [leaderboardId].Scores == null) {
			return null;
		}

		IScore[] arr = (this.leaderboardCache [leaderboardId].Scores != null) ? this.leaderboardCache [leaderboardId].Scores : new IScore[0];
		
		if (arr.Length == 0) {
			return null;
		}

		// The same base-rank rule as above, so both methods number the same page the same way.
		int minRank = -1;
		for (int i = 0; i < arr.Length; i++) {
			//순위값 체크
			if (minRank == -1 || (minRank > arr [i].rank && arr [i].rank > 0)) { //순위가 0인 경우는 데이터가 없는경우 이므로 제외
				minRank = arr [i].rank;
			}
		}

		if (scoreOrderType == 0) {
			//적은게 좋으니 낮은점수값을 기준으로 함
			arr = arr.OrderBy (element => element.value).ToArray ();
		} else {
			arr	= arr.OrderByDescending (element => element.value).ToArray ();
		}
		
		if (minRank <= 0) {
			minRank	= 1;
		}
		
		// On ties the first entry in sorted order is returned. A requested rank below the base or
		// past the last value gives null.
		long	preValue	= arr [0].value;
		for (int i = 0; i < arr.Length; i++) {
			if (arr [i].value != preValue) {
				minRank ++;
			}

			// Checked after the increment, so the rank applies to the entry being visited.
			if(minRank == rank)
				return arr[i];
			
			preValue	= arr [i].value;
		}
		
		return null;
	}
	
	/// <summary>
	/// Loads the same kind of page as LoadRanking but does not cache it. It hands the player's
	/// server rank and the raw page to the callback, and that rank is also what GetPlayerRank
	/// returns.
	/// </summary>
	public	void	LoadRankFromLeaderboard (string leaderboardID, System.Action<int, GooglePlayGames.BasicApi.LeaderboardScoreData> callback) {
		PlayGamesPlatform.Instance.LoadScores(
		leaderboardID,
		GooglePlayGames.BasicApi.LeaderboardStart.PlayerCentered,
		25,
		GooglePlayGames.BasicApi.LeaderboardCollection.Public,
		GooglePlayGames.BasicApi.LeaderboardTimeSpan.Daily,
		(GooglePlayGames.BasicApi.LeaderboardScoreData data) => {
			// Reset first, so a page without the player reports rank 0.
			currentRank	= 0;
			List<string> userIds = new List<string>();
			
			foreach(IScore score in data.Scores) {
				userIds.Add (score.userID);
				
				// Matching uses the id stored by SettingPlayerInfo; before sign-in that id does
				// not identify the signed-in user.
				if(score.userID.Equals(playerInfo.id)) {
					currentRank = score.rank;
				}
			}

			callback(currentRank, data);
			
		});
	}
	
	#endregion
	
	/// <summary>
	/// Merges the loaded profiles into profileCache and passes the whole cache to the callback, not
	/// only the users requested. A profile whose id is already cached is not replaced.
	/// </summary>
	public	void	LoadUserProfile (string[] users, System.Action<Dictionary<string, IUserProfile>> callback) {
		Social.LoadUsers(users, (IUserProfile[] userProfils) => {
			if(profileCache == null)
				profileCache = new Dictionary<string, IUserProfile>();
			
			for(int i = 0; i < userProfils.Length;  i++) {
				if(profileCache.ContainsKey(userProfils[i].id))
					continue;
				
				profileCache.Add(userProfils[i].id, userProfils[i]);
			}

			callback(profileCache);

		});
	}
	
	/// <summary>
	/// Linear search by id that returns the first match, or null when no entry matches.
	/// </summary>
	IUserProfile FindUser(IUserProfile[] users, string id)
	{
		IUserProfile ret = null;
		for (int i = 0; i < users.Length; i++)
		{
			if(users[i].id.Equals(id))
			{
				ret = users[i];
				break;
			}
		}
		return ret;
	}
	
	public	IUserProfile		GetPlayerInfoFromId (string userId) {
		if (profileCache == null) {
			return null;
		}
		
		if (profileCache.ContainsKey (userId)) {
			return profileCache [userId];
		}
		
		return null;
	}

	/// <summary>
	/// Looks up the signed-in player's profile, which is present only if an earlier LoadUserProfile
	/// included the player's id.
	/// </summary>
	public	IUserProfile		GetMyLPlayerInfo () {
		// The cache is keyed by user id; none is set before sign-in.
		string userId = playerInfo.id ?? string.Empty;
		
		if (profileCache.ContainsKey (userId)) {
			return profileCache [userId];
		}

		return null;
	}

	/// <summary>
	/// The rank stored by the last LoadRankFromLeaderboard callback; 0 before any load or when the
	/// player was absent from the page.
	/// </summary>
	public	int	GetPlayerRank () {
		return currentRank;
	}


	#region ProfileIcon
	/// <summary>
	/// True only when a downloaded or saved sprite is cached for the url; a download in progress
	/// does not count.
	/// </summary>
	public	bool IsProfileIcon (string url) {
		if (string.IsNullOrEmpty (url)) {
			return false;
		}

		if (profileIconCache == null || !profileIconCache.ContainsKey (url)) {
			return false;
		}

		return true;
	}

	public	Sprite GetProfileIcon (string url) {
		if (string.IsNullOrEmpty (url)) {
			return null;
		}

		if (profileIconCache == null || !profileIconCache.ContainsKey (url)) {
			return null;
		}

		return profileIconCache [url];
	}

	/// <summary>
	/// Returns the cached avatar, or starts its download and returns the named local sprite in the
	/// meantime, so repeated calls switch to the avatar once it arrives.
	/// </summary>
	public	Sprite GetProfileIcon (string url, string spriteImgName) {
		Sprite icon = GetProfileIcon (url);

		if (icon == null) {
			LoadProfileIcon (url);

			return SpriteProvider.Instance.GetSprite (spriteImgName);
		}

		return icon;
	}

	/// <summary>
	/// Starts at most one download per url: it skips empty urls and "ios", urls already loading,
	/// and urls already cached.
	/// </summary>
	public	void	LoadProfileIcon (string url) {
		if (this.profileIconIsLoading == null) {
			this.profileIconIsLoading	= new Dictionary<string, bool> ();
		}

		//sprite image check
		if (string.IsNullOrEmpty (url) || url.Equals ("ios"))
			return;

		//loading check
		if (this.profileIconIsLoading.ContainsKey (url) && this.profileIconIsLoading [url])
			return;

		//cache check
		if (profileIconCache != null && profileIconCache.ContainsKey(url))
			return;

		// Marked before the coroutine starts, so calls made while the download is in flight return
		// early.
		this.profileIconIsLoading [url] = true;

				
		StartCoroutine(LoadWWWProfileIcon(url));
	}

	public	void	SaveProfileIcon (string url) {
		if (this.profileIconCache == null) {
			this.profileIconCache	= new Dictionary<string, Sprite> ();
		}
		
		//sprite image check
		if (string.IsNullOrEmpty (url) || url.Equals ("ios"))
			return;
		
		//cache check
		if (profileIconCache != null && profileIconCache.ContainsKey(url))
			return;
		
		profileIconCache[url]	= SpriteProvider.Instance.GetSprite (url);
	}

	/// <summary>
	/// Downloads the url as a texture when a network is reachable and caches it as a sprite. The
	/// loading flag is cleared on both paths so a later call can retry.
	/// </summary>
	IEnumerator	LoadWWWProfileIcon (string url) {
		if (Application.internetReachability != NetworkReachability.NotReachable && !string.IsNullOrEmpty (url)) {
			WWW www = new UnityEngine.WWW (url);
			
			yield return www;
			
			// Cleared as soon as the request finishes, before the texture is checked, so a failed
			// or tiny image can be requested again.
			profileIconIsLoading [url]	= false;

			if (this.profileIconCache == null) {
				this.profileIconCache	= new Dictionary<string, Sprite> ();
			}
			
			// Images 10 pixels or smaller on a side are not cached. The zero Vector2 puts the
			// sprite's pivot at its bottom-left corner.
			if (www.texture.width > 10 && www.texture.height > 10) {
				profileIconCache [url]	=  Sprite.Create (www.texture, new Rect (0.0f, 0.0f, www.texture.width, www.texture.height), new Vector2 ()); 
			}
			
			www.Dispose();
			www = null;
		} else {
			// Not loading after all, so a later call can try again.
			profileIconIsLoading [url]	= false;
		}
	}
	#endregion
	#region  SavedGame
	/// <summary>
	/// Raises the "coverInteract" object, signs in, then opens the save picker. On sign-in failure
	/// it removes the cover and shows the "noConnect" message.
	/// </summary>
	public void CloudSave() {
		GameObjectProvider.Instance.StartupObject("coverInteract", null);
		
		SignIn((bool success) =>
			{
				if(success)
				{
					OpenCloudSaveData();
				} else {
					GameObjectProvider.Instance.QuitObject("coverInteract");
					
					ToasterMessage.Instance.SetSimpleMessage (Localization.Get("noConnect"), "");
				}
			});
	}
	
	public void CloudLoad() {
		GameObjectProvider.Instance.StartupObject("coverInteract", null);
		
		SignIn((bool success) =>
			{
				if(success)
				{
					OpenCloudLoadData();
				} else {
					GameObjectProvider.Instance.QuitObject("coverInteract");
					
					ToasterMessage.Instance.SetSimpleMessage (Localization.Get("noConnect"), "");
				}
			});
	}
	
	/// <summary>
	/// The flag is set before the picker opens because OnSavedGameSelected and OnSavedGameOpened
	/// read it later to take the write branch.
	/// </summary>
	void OpenCloudSaveData () {
		this.isSaving	= true;
		
		((PlayGamesPlatform) Social.Active).SavedGame.ShowSelectSavedGameUI("Save game progress",
		                                                                    1,
		                                                                    true,
		                                                                    true,
		                                                                    OnSavedGameSelected);
	}
	
	/// <summary>
	/// Shows one slot without options to create or delete, and routes the shared callbacks to the
	/// read branch.
	/// </summary>
	void OpenCloudLoadData () {
		this.isSaving	= false;
		((PlayGamesPlatform) Social.Active).SavedGame.ShowSelectSavedGameUI("Select saved game to load",
		                                                                    1,
		                                                                    false,
		                                                                    false,
		                                                                    OnSavedGameSelected);
    }
    
	/// <summary>
	/// When saving and the chosen slot has no filename, a name is built from the current time so a
	/// new slot gets its own file. Conflicts between versions are resolved by keeping the one with
	/// the longest playtime. Cancelling or an error removes the cover and shows "noCloud".
	/// </summary>
	public	void	OnSavedGameSelected (GooglePlayGames.BasicApi.SavedGame.SelectUIStatus status, GooglePlayGames.BasicApi.SavedGame.ISavedGameMetadata game)
	{

		if (status == GooglePlayGames.BasicApi.SavedGame.SelectUIStatus.SavedGameSelected) {
			string filename = game.Filename;

			if (isSaving) {
				if (filename == null || filename.Length == 0) {
					filename = "save" + DateTime.Now.ToBinary();
				}
			}

			((PlayGamesPlatform) Social.Active).SavedGame.OpenWithAutomaticConflictResolution(
				filename,
				GooglePlayGames.BasicApi.DataSource.ReadCacheOrNetwork,
				GooglePlayGames.BasicApi.SavedGame.ConflictResolutionStrategy.UseLongestPlaytime,
				OnSavedGameOpened);
		} else {
			GameObjectProvider.Instance.QuitObject("coverInteract");
			
			ToasterMessage.Instance.SetSimpleMessage (Localization.Get("noCloud"), "");
		}
	}
	
	public	void	OnSavedGameOpened (GooglePlayGames.BasicApi.SavedGame.SavedGameRequestStatus status, GooglePlayGames.BasicApi.SavedGame.ISavedGameMetadata game)
	{
		if (status == GooglePlayGames.BasicApi.SavedGame.SavedGameRequestStatus.Success) {
			if( isSaving ) {
				// Serializes the current user data and passes the stored play time in seconds,
				// which selects the byte[] and double overload of SaveGame.
				SaveGame( game, DCFileManager.ToByteArray<UserData>(DataClass.Instance.userData),(double)DataClass.Instance.userData.totalPlayTime );
			} else {

				// Play time is taken from the save's metadata before its bytes are read.
				totalPlayTime	= game.TotalTimePlayed.TotalSeconds;
				((PlayGamesPlatform) Social.Active).SavedGame.ReadBinaryData(game, OnSavedGameLoaded);
			}

		} else {
			GameObjectProvider.Instance.QuitObject("coverInteract");
			
			ToasterMessage.Instance.SetSimpleMessage (Localization.Get("noCloud"), "help_bt");
		}
	}

	#region  save
	/// <summary>
	/// Encodes the string as UTF-8 and converts the seconds to a TimeSpan before committing.
	/// </summary>
	void SaveGame(GooglePlayGames.BasicApi.SavedGame.ISavedGameMetadata game, string savedData, double playTime = 0) {
		
		TimeSpan t	= TimeSpan.FromSeconds(playTime);
		
		SaveGame (game, System.Text.Encoding.UTF8.GetBytes(savedData), t);

	}
	
	/// <summary>
	/// Converts play time in seconds to a TimeSpan, for example 90 becomes 1 minute 30 seconds.
	/// </summary>
	void SaveGame(GooglePlayGames.BasicApi.SavedGame.ISavedGameMetadata game, byte[] savedData, double playTime = 0) {
		
		TimeSpan t	= TimeSpan.FromSeconds(playTime);
		
		SaveGame (game, savedData, t);
	}
	
	/// <summary>
	/// Commits the bytes together with metadata carrying the play time and a description of the
	/// current Bucks and Coin; OnSavedGameWritten reports the result.
	/// </summary>
	void SaveGame(GooglePlayGames.BasicApi.SavedGame.ISavedGameMetadata game, byte[] savedData, TimeSpan totalPlaytime) {
		
		GooglePlayGames.BasicApi.SavedGame.ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;
		
		GooglePlayGames.BasicApi.SavedGame.SavedGameMetadataUpdate.Builder builder = new GooglePlayGames.BasicApi.SavedGame.SavedGameMetadataUpdate.Builder ();
		
		builder = builder.WithUpdatedPlayedTime (totalPlaytime).WithUpdatedDescription ("Bucks : " + DataClass.Instance.userData.Bucks + ", Coin : " + DataClass.Instance.userData.Coin);
		
		
		
		GooglePlayGames.BasicApi.SavedGame.SavedGameMetadataUpdate updatedMetadata = builder.Build ();
		
		savedGameClient.CommitUpdate (game, updatedMetadata, savedData, OnSavedGameWritten);
	}
	#endregion
	#region  Load

	
	/// <summary>
	/// Ends the load chain. The cover is removed first, so it goes away on success, on a failed
	/// read and on a failed restore.
	/// </summary>
	public	void	OnSavedGameLoaded (GooglePlayGames.BasicApi.SavedGame.SavedGameRequestStatus status, byte[] data)
	{

		GameObjectProvider.Instance.QuitObject("coverInteract");
		
		if (status == GooglePlayGames.BasicApi.SavedGame.SavedGameRequestStatus.Success) {

			try {
				UserData		orgUserData = DataClass.Instance.userData;
				UserData newUserData = DCFileManager.ByteArrayToObject<UserData>(data);

				// The restored object goes through the local "userData" file entry before becoming
				// the live data, so the local save below writes it out.
				DCFileData fd = DCFileManager.getFileData("userData");
				fd.FileBody = newUserData;

				DataClass.Instance.userData = fd.FileBody as UserData;

				// Runs after DataClass.Instance.userData is replaced, so an exception from here on
				// leaves the restored data in place and still shows the "cloudLoadNO" message.
				DataClass.Instance.userData.DataInit ();
				DataClass.Instance.SaveUserData ();

				// Sends the state machine its global init event so the game restarts from the
				// restored data.
				GameControl.Instance.fsm.SendEvent("GLOBAL_INIT");
			} catch {

				ToasterMessage.Instance.SetSimpleMessage (Localization.Get("cloudLoadNO"), "");

			}
			
		} else {
			ToasterMessage.Instance.SetSimpleMessage (Localization.Get("cloudLoadNO"), "");
			
		}
	}

	
	#endregion
	
	/// <summary>
	/// Ends the save chain: removes the cover and shows "cloudSaveOK" or "cloudSaveNO" according to
	/// the commit status.
	/// </summary>
	public	void	OnSavedGameWritten (GooglePlayGames.BasicApi.SavedGame.SavedGameRequestStatus status, GooglePlayGames.BasicApi.SavedGame.ISavedGameMetadata game)
	{
		GameObjectProvider.Instance.QuitObject("coverInteract");
		
		if (status == GooglePlayGames.BasicApi.SavedGame.SavedGameRequestStatus.Success) {
			ToasterMessage.Instance.SetSimpleMessage (Localization.Get("cloudSaveOK"), "");

		} else {
			ToasterMessage.Instance.SetSimpleMessage (Localization.Get("cloudSaveNO"), "");
		}
	}
	#endregion

	/// <summary>
	/// Copies each achievement's completed flag from the server into achievementCache, overwriting
	/// earlier entries; a null result leaves the cache as it was.
	/// </summary>
	public	void LoadAchievement () {
		if (this.achievementCache == null) {
			this.achievementCache	= new Dictionary<string, bool>();
		}

		Social.LoadAchievements((IAchievement[] achievements) =>{
			if(achievements != null)
			{
				foreach (IAchievement achievent in achievements) {
					if(achievementCache.ContainsKey(achievent.id))
						achievementCache[achievent.id] = achievent.completed;
					else
						achievementCache.Add(achievent.id, achievent.completed);	
				}
			}
		});
	}
}
