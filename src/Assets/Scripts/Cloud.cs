/*
 * Backs up player progress to Google Play Games saved games and restores it. SaveData holds
 * nickname, xp, coins, gems and purchased item ids, and converts them to and from bytes with
 * BinaryFormatter through a binder that admits only SaveData and string arrays. CloudSaver,
 * reached through the static current, starts Play Games and signs in on Start unless a pref says
 * not to. It then saves on every currency change. Saving and loading both open the named slot
 * asynchronously and carry on in callbacks, and loading raises local values but never lowers them.
 */
using UnityEngine;
using System;
using System.Runtime.Serialization;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using Beebyte.Obfuscator;

/// <summary>
/// Serializable is required by BinaryFormatter, which stores fields by name, so renaming or
/// retyping a field stops bytes already saved in the cloud from reading back.
/// </summary>
[Serializable]
public class SaveData
{
	public string nickName;

	public int xp;
	
	public int coins;
	
	public int gems;
	
	public string[] items;
	
	/// <summary>
	/// Serializes into a fresh memory stream and returns a copy of its bytes, which SaveGame hands
	/// to WriteSaveGame.
	/// </summary>
	public static byte[] ToBytes (SaveData _data)
	{
		System.Runtime.Serialization.Formatters.Binary.BinaryFormatter _formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
		using (System.IO.MemoryStream _stream = new System.IO.MemoryStream()) {
			_formatter.Serialize(_stream, _data);
			return _stream.ToArray();
		}
	}
	
	/// <summary>
	/// Writes the bytes into an empty stream and rewinds it before Deserialize, which would
	/// otherwise start reading at the end. The binder is set first, so any type other than SaveData
	/// or string[] throws, and LoadGame catches that and shows a failure message.
	/// </summary>
	public static SaveData FromBytes (byte[] _data)
	{
		using (System.IO.MemoryStream _stream = new System.IO.MemoryStream()) {
			System.Runtime.Serialization.Formatters.Binary.BinaryFormatter _formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
			_formatter.Binder = new SaveDataBinder();
			_stream.Write(_data, 0, _data.Length);
			_stream.Seek(0, System.IO.SeekOrigin.Begin);
			SaveData _obj = (SaveData)_formatter.Deserialize(_stream);
			return _obj;
		}
	}

	private sealed class SaveDataBinder : SerializationBinder
	{
		public override Type BindToType (string assemblyName, string typeName)
		{
			if (typeName == typeof(SaveData).FullName) {
				return typeof(SaveData);
			}
			if (typeName == typeof(string[]).FullName) {
				return typeof(string[]);
			}
			throw new SerializationException("Unexpected type in save data: " + typeName);
		}
	}
}
/// <summary>
/// signInInProgress is true from Authenticate until its callback, and userSignedIn turns true after
/// a successful callback and false on sign-out. onSignInUpdated fires after each change, and
/// onDataUpdated fires after cloud data has been applied.
/// </summary>
public class CloudSaver : MonoBehaviour
{
	[HideInInspector] public bool signInInProgress = false;
	
	[HideInInspector] public bool userSignedIn = false;
	
	public delegate void SignInUpdated ();
	
	public static event SignInUpdated onSignInUpdated;
	
	public delegate void DataUpdated ();
	
	public static event DataUpdated onDataUpdated;
	
	/// <summary>
	/// Null until the session's first successful open; SaveGame checks it to decide whether to
	/// write.
	/// </summary>
	private ISavedGameMetadata currentGame;
	
	public static CloudSaver current;
	
	private void OnEnable ()
	{
		SIS.DBManager.onCurrencyUpdated += SaveGame;
	}
  
	private void OnDisable ()
	{
		SIS.DBManager.onCurrencyUpdated -= SaveGame;
	}
  
	private void Awake ()
	{
		current = this;
	}
  
	private void Start ()
	{
		InitPlayServices();
		// SignOutUser sets this pref true and each sign-in callback sets it false, so a player who
		// signed out is not signed in again on the next start.
		if (!Prefs.GetBool(LoadoutList.no_automatic_signin_key)) {
			SignInUser();
		}
		if (onSignInUpdated != null) {
			onSignInUpdated();
		}
	}
  
	private void InitPlayServices ()
	{
		PlayGamesClientConfiguration _config = new PlayGamesClientConfiguration.Builder().EnableSavedGames().Build();
		PlayGamesPlatform.InitializeInstance(_config);
		PlayGamesPlatform.DebugLogEnabled = false;
		PlayGamesPlatform.Activate();
	}
  
	public void ChangeSignInStatus ()
	{
		if (signInInProgress) {
			return;
		}
		if (userSignedIn) {
			SignOutUser();
		} else {
			SignInUser();
		}
	}
  
	private void SignInUser ()
	{
		if (!userSignedIn) {
			signInInProgress = true;
			PlayGamesPlatform.Instance.Authenticate(CallbackSignInUser);
		}
	}
  
	private void SignOutUser ()
	{
		if (userSignedIn) {
			PlayGamesPlatform.Instance.SignOut();
			userSignedIn = false;
			if (onSignInUpdated != null) {
				onSignInUpdated();
			}
			Prefs.SetBool(LoadoutList.no_automatic_signin_key, true);
		}
	}
  
	/// <summary>
	/// A failed attempt still clears the busy flag and resets the pref, so the next start tries
	/// again. The closing SaveGame does nothing unless sign-in succeeded, and after a success it
	/// makes the session's first open.
	/// </summary>
	private void CallbackSignInUser (bool success)
	{
		if (success) {
			userSignedIn = true;
		}
		signInInProgress = false;
		if (onSignInUpdated != null) {
			onSignInUpdated();
		}
		Prefs.SetBool(LoadoutList.no_automatic_signin_key, false);
		SaveGame();
	}
  
	private string saveGameName = "RAGSavedGame";
  
	private void ReadSaveGame (string _filename, Action<SavedGameRequestStatus, ISavedGameMetadata> _callback)
	{
		if (userSignedIn) {
			ISavedGameClient  _savedGameClient = PlayGamesPlatform.Instance.SavedGame;
			// Reads from the local cache when it can, and when copies conflict it keeps the one
			// with the longest playtime. When signed out nothing is opened and the callback never
			// runs.
			_savedGameClient.OpenWithAutomaticConflictResolution(_filename, DataSource.ReadCacheOrNetwork, ConflictResolutionStrategy.UseLongestPlaytime, _callback);
		}
	}
	
	private void WriteSaveGame (ISavedGameMetadata _game, byte[] _savedData, Action<SavedGameRequestStatus, ISavedGameMetadata> _callback)
	{
		if (userSignedIn) {
			if (_game != null) {
				// Adds one minute to the stored playtime on each commit (10 minutes becomes 11),
				// so the newest copy tends to win the longest-playtime rule used when opening.
				SavedGameMetadataUpdate _updatedMetadata = new SavedGameMetadataUpdate.Builder().WithUpdatedPlayedTime(TimeSpan.FromMinutes(_game.TotalTimePlayed.TotalMinutes + 1)).WithUpdatedDescription("Saved at: " + DateTime.Now).Build();
				ISavedGameClient _savedGameClient = PlayGamesPlatform.Instance.SavedGame;
				_savedGameClient.CommitUpdate(_game, _updatedMetadata, _savedData, _callback);
			}
		} else {
			SaveGame();
		}
	}
	
	public void SaveGame ()
	{
		if (userSignedIn) {
			// A session's first save only opens the game, so a reinstall's empty data can't overwrite the cloud before Sync from cloud
			bool _gameWasOpen = currentGame != null;
			Action<SavedGameRequestStatus, ISavedGameMetadata> _gameUpdateCallback = (SavedGameRequestStatus _status, ISavedGameMetadata _game) => {
			};
			Action<SavedGameRequestStatus, byte[]> _readBinaryCallback = (SavedGameRequestStatus _status, byte[] _data) => {
			};

			// Values are captured now, before the asynchronous open, so a later write stores the
			// state at call time.
			SaveData _saveGameData = new SaveData { 
				nickName = Prefs.GetString(LoadoutList.player_name_key),
				xp = Prefs.GetInt(LoadoutList.xp_key),
				coins = SIS.DBManager.GetFunds(LoadoutList.currency_coins_name),
				gems = SIS.DBManager.GetFunds(LoadoutList.currency_gems_name),
				items = SIS.DBManager.GetAllPurchased().ToArray()
			};
			Action<SavedGameRequestStatus, ISavedGameMetadata> _gameOpenCallback = (SavedGameRequestStatus _status, ISavedGameMetadata _game) => {
				if (_status == SavedGameRequestStatus.Success) {
					currentGame = _game;
					PlayGamesPlatform.Instance.SavedGame.ReadBinaryData(_game, _readBinaryCallback);
					if (_gameWasOpen) {
						WriteSaveGame(_game, SaveData.ToBytes(_saveGameData), _gameUpdateCallback);
					}
				}
			};
			ReadSaveGame(saveGameName, _gameOpenCallback);
		}
	}
  
	/// <summary>
	/// Merges cloud data into local state. The nickname always comes from the cloud, xp, coins and
	/// gems are taken only when the cloud value is higher, and each stored item is marked
	/// purchased. For example, local coins 500 with cloud 300 keeps 500, while cloud 800 sets 800.
	/// When signed out it starts sign-in instead.
	/// </summary>
	public void LoadGame ()
	{
		if (userSignedIn) {
			GameMessage.current.AddMsgToQueue("Retrieving your game data...", GameMessage.current.standardShowTime);
			Action<SavedGameRequestStatus, byte[]> _readBinaryCallback = (SavedGameRequestStatus _status, byte[] _data) => {
				if (_status == SavedGameRequestStatus.Success) {
					// Any exception while decoding or applying ends in the failure message, and
					// values applied before it stay applied.
					try {
						SaveData _saveGameData = SaveData.FromBytes(_data);
						
						Prefs.SetString(LoadoutList.player_name_key, _saveGameData.nickName);
						PhotonNetwork.playerName = _saveGameData.nickName;
						if (Prefs.GetInt(LoadoutList.xp_key) < _saveGameData.xp) {
							Prefs.SetInt(LoadoutList.xp_key, _saveGameData.xp);
						}
						if (SIS.DBManager.GetFunds(LoadoutList.currency_coins_name) < _saveGameData.coins) {
							SIS.DBManager.SetFunds(LoadoutList.currency_coins_name, _saveGameData.coins);
						}
						if (SIS.DBManager.GetFunds(LoadoutList.currency_gems_name) < _saveGameData.gems) {
							SIS.DBManager.SetFunds(LoadoutList.currency_gems_name, _saveGameData.gems);
						}
						
						for (int i = 0; i < _saveGameData.items.Length; i++) {
							SIS.DBManager.SetToPurchased(_saveGameData.items[i]);
						}
						
						GameMessage.current.AddMsgToQueue("Your data from the cloud was restored.", GameMessage.current.standardShowTime);
						if (onDataUpdated != null) {
							onDataUpdated();
						}
					} catch (Exception) {
						GameMessage.current.AddMsgToQueue("Failed to retrieve game data.", GameMessage.current.standardShowTime);
					}
				}
			};
			Action<SavedGameRequestStatus, ISavedGameMetadata> _gameOpenCallback = (SavedGameRequestStatus _status, ISavedGameMetadata _game) => {
				if (_status == SavedGameRequestStatus.Success) {
					currentGame = _game;
					PlayGamesPlatform.Instance.SavedGame.ReadBinaryData(_game, _readBinaryCallback);
				}
			};
			ReadSaveGame(saveGameName, _gameOpenCallback);
		} else {
			SignInUser();
		}
	}
}
