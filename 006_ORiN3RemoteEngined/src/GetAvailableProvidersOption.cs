namespace ORiN3.RemoteEngined
{
	/// <summary>
	/// Specifies the behavior options for <see cref="Managers.IProviderManager.GetAvailableProvidersAsync(GetAvailableProvidersOption, CancellationToken)"/>.
	/// </summary>
	public enum GetAvailableProvidersOption
	{
		/// <summary>
		/// All providers.
		/// </summary>
		All,
		/// <summary>
		/// Only non-attached providers.
		/// </summary>
		DefaultOnly,
		/// <summary>
		/// Only attached providers.
		/// </summary>
		AttachedOnly,
	}
}
