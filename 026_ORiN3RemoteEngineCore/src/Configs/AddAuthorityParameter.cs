using System;
using Galvolix.Auth.Data;

namespace ORiN3.RemoteEngine.Core.Configs;

/// <summary>認可の追加パラメータ</summary>
public record AddAuthorityParameter(string Name,
                                    string CreatedDatetime,
                                    string Version,
                                    string Effect,
                                    AuthTarget[] Targets,
                                    AuthCondition[] Conditions,
                                    string Comment);
