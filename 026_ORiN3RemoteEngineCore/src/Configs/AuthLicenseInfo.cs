using System.Collections.Generic;
using Design.ORiN3.RemoteEngine.Internal.V1;

namespace ORiN3.RemoteEngine.Core.Configs;

/// <summary>ライセンス情報</summary>
internal record AuthLicenseInfo(string Name,
                                Dictionary<string, string> DisplayName,
                                string LicenseId,
                                string ExpirationDatetime,
                                bool IsPerpetual,
                                string[] Targets,
                                bool IsActivated,
                                string DeactivationKey,
                                bool IsDeactivatable) : IAuthLicenseInfo;
