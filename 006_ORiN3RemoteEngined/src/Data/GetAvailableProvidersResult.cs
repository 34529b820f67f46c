/*
 * Pairs an array of available provider information with an array of exceptions.
 */
namespace ORiN3.RemoteEngined.Data;

using System;

internal record GetAvailableProvidersResult(AvailableProviderInformation[] ProviderInformation, Exception[] Exceptions);
