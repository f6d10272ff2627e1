/*
 * Loads and updates saved state by slot, reporting the results through an OnStateLoadedListener.
 */
using UnityEngine.SocialPlatforms;

using GooglePlayGames;

using GooglePlayGames.BasicApi;


namespace GooglePlayGames.Native
{
	internal interface AppStateClient {
		void LoadState(int slot, OnStateLoadedListener listener);

		void UpdateState(int slot,byte[] data,OnStateLoadedListener listener);
	}
}
