/*
 * Read-only access to an IPfxInfoManager for code that only reads it.
 */
using System.Diagnostics.CodeAnalysis;
using ORiN3.RemoteEngined.Managers;

namespace ORiN3.RemoteEngined;

internal interface IPfxInfoManagerGetter
{
	IPfxInfoManager PfxInfoManager { get; }
}
