using System.Diagnostics.CodeAnalysis;
using System.IO.Abstractions;
using System.Text.Json;
using NuGet.Frameworks;
using ORiN3.Provider.Config;
using ORiN3.RemoteEngined.Loggers;

namespace ORiN3.RemoteEngined.Managers;
