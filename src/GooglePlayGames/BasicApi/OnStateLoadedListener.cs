using System;

namespace GooglePlayGames.BasicApi
{
	/// <summary>
	/// Callback interface for the state loaded activity.
	/// </summary>
	public interface OnStateLoadedListener
	{
		/// <summary>
		/// Called after a state has been loaded.
		/// </summary>
		/// <param name="success">If set to <c>true</c> success.</param>
		/// <param name="slot">Slot the state was loaded from.</param>
		/// <param name="data">Data.</param>
		void OnStateLoaded(bool success, int slot, byte[] data);

		/// <summary>
		/// Called when a state is in conflict.
		/// </summary>
		/// <returns>The version of state data to save back to the cloud.</returns>
		/// <param name="slot">Slot.</param>
		/// <param name="localData">Local data.</param>
		/// <param name="serverData">Server data.</param>
		byte[] OnStateConflict(Int32 slot, byte[] localData, byte[] serverData);

		/// <summary>
		/// Called after a state was saved.
		/// </summary>
		/// <param name="success">If set to <c>true</c> success.</param>
		/// <param name="slot">Slot.</param>
		void OnStateSaved(bool success, int slot);
	}
}
