using System.IO.Abstractions;
using ORiN3.RemoteEngined.Migration.Ver1_0;

namespace ORiN3.RemoteEngined.Migration;
