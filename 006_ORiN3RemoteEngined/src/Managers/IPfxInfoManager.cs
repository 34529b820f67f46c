/*
 * Looks up a PfxBinaryKeyPair by name; that lookup is its only member.
 */
using System.IO.Abstractions;
using ORiN3.RemoteEngined.Data;

namespace ORiN3.RemoteEngined.Managers;

internal interface IPfxInfoManager
{
	PfxBinaryKeyPair GetBinaryData(string name);
}
