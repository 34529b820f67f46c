using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;
using System.IO.Abstractions;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text.Json;
using Microsoft.Extensions.Logging;
using ORiN3.RemoteEngined.Data;
using ORiN3.RemoteEngined.Loggers;

namespace ORiN3.RemoteEngined.Managers;
