// Stand-in for Google Play Games saved games: each saved game is a file under persistentDataPath/SavedGames (played time, then the data).
using System;
using System.IO;
using UnityEngine;

namespace GooglePlayGames.BasicApi.SavedGame
{
	/// <summary>
	/// This stub lacks the real library's TimeoutError and InternalError statuses.
	/// </summary>
	public enum SavedGameRequestStatus { Success = 1, AuthenticationError = -3, BadInputError = -4 }

	/// <summary>
	/// Only two strategies exist in this stub; the real library also offers others, such as
	/// UseManual and UseMostRecentlySaved.
	/// </summary>
	public enum ConflictResolutionStrategy { UseLongestPlaytime, UseOriginal }

	public interface ISavedGameMetadata
	{
		string Filename { get; }
		TimeSpan TotalTimePlayed { get; }
	}

	public struct SavedGameMetadataUpdate
	{
		public TimeSpan? UpdatedPlayedTime;
		public string UpdatedDescription;

		public class Builder
		{
			SavedGameMetadataUpdate u;
			public Builder WithUpdatedPlayedTime(TimeSpan t) { u.UpdatedPlayedTime = t; return this; }
			public Builder WithUpdatedDescription(string d) { u.UpdatedDescription = d; return this; }
			public SavedGameMetadataUpdate Build() { return u; }
		}
	}

	public interface ISavedGameClient
	{
		void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
		void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback);
		void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
	}

	class SavedGameMetadata : ISavedGameMetadata
	{
		public string Filename { get; set; }
		public TimeSpan TotalTimePlayed { get; set; }
	}

	// One copy of each game exists, so there is never a conflict to resolve. Each answer comes on the next frame, as a network service's would.
	class SavedGameClient : ISavedGameClient
	{
		static string PathOf(string filename) { return Path.Combine(Application.persistentDataPath, "SavedGames", filename); }

		static byte[] Load(string filename) { return File.Exists(PathOf(filename)) ? File.ReadAllBytes(PathOf(filename)) : new byte[8]; }

		static SavedGameRequestStatus Check(string filename)
		{
			if (!PlayGamesPlatform.Instance.signedIn) return SavedGameRequestStatus.AuthenticationError;
			bool plain = !string.IsNullOrEmpty(filename) && filename.IndexOfAny(Path.GetInvalidFileNameChars()) < 0 && !filename.StartsWith(".");
			return plain ? SavedGameRequestStatus.Success : SavedGameRequestStatus.BadInputError;
		}

		/// <summary>
		/// This stub ignores source and resolutionStrategy, which the real client uses to choose
		/// between cache and network and to settle conflicts.
		/// </summary>
		public void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
		{
			Host.later.Add(() => {
				SavedGameRequestStatus s = Check(filename);
				callback(s, s != SavedGameRequestStatus.Success ? null : new SavedGameMetadata { Filename = filename, TotalTimePlayed = TimeSpan.FromTicks(BitConverter.ToInt64(Load(filename))) });
			});
		}

		public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback)
		{
			Host.later.Add(() => {
				SavedGameRequestStatus s = Check(metadata.Filename);
				completedCallback(s, s != SavedGameRequestStatus.Success ? null : Load(metadata.Filename)[8..]);
			});
		}

		public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
		{
			Host.later.Add(() => {
				SavedGameRequestStatus s = Check(metadata.Filename);
				if (s != SavedGameRequestStatus.Success) {
					callback(s, null);
					return;
				}
				SavedGameMetadata saved = new SavedGameMetadata { Filename = metadata.Filename, TotalTimePlayed = updateForMetadata.UpdatedPlayedTime ?? metadata.TotalTimePlayed };
				Directory.CreateDirectory(PathOf(""));
				File.WriteAllBytes(PathOf(saved.Filename), [.. BitConverter.GetBytes(saved.TotalTimePlayed.Ticks), .. updatedBinaryData]);
				callback(s, saved);
			});
		}
	}
}
