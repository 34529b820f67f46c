using System.IO.Abstractions;
using Microsoft.Extensions.Logging;
using ORiN3.RemoteEngined.Loggers;
using ORiN3.RemoteEngined.Migration.Ver1_0;

namespace ORiN3.RemoteEngined.Migration;
