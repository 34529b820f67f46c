using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using Galvolix.Auth;
using Galvolix.Auth.Condition;
using Galvolix.Auth.Data;
using Xunit;

namespace ORiN3.Suite.Tests.Auth
{
    /// <summary>
    /// Galvolix.Auth as the core's authorization check uses it: authorities arrive from the daemon
    /// as enum names, are parsed with Enum.Parse, filtered to user authorities, and then pass the
    /// expiry, target, method and condition checks of ConditionChecker.
    /// </summary>
    public class AuthorityCheckTests
    {
        /// <summary>
        /// Answers the condition names the core knows: DstIpAddress is the connecting client,
        /// SelfIpAddress the local address; other names have no value.
        /// </summary>
        private sealed class ConnectionResources : IResourceGetter
        {
            private readonly IPAddress _client;
            private readonly IPAddress _local;
            private readonly Dictionary<AuthConditionName, string> _strings;

            public ConnectionResources(IPAddress client, IPAddress local, Dictionary<AuthConditionName, string> strings = null)
            {
                _client = client;
                _local = local;
                _strings = strings ?? new Dictionary<AuthConditionName, string>();
            }

            public IPAddress GetIPAddress(AuthConditionName name) =>
                name == AuthConditionName.DstIpAddress ? _client
                : name == AuthConditionName.SelfIpAddress ? _local
                : null;

            public string GetString(AuthConditionName name) => _strings.TryGetValue(name, out var value) ? value : null;
        }

        /// <summary>
        /// The core's rule, step by step: user authority, not expired, a requested target, the
        /// method listed, all conditions met.
        /// </summary>
        private static bool Permits(AuthorityData authority, string method, AuthTarget[] targets, IResourceGetter resources)
        {
            var checker = new ConditionChecker();
            return authority.AuthorityType == AuthorityType.User
                && checker.IsNotExpired(authority.ExpirationDatetime, authority.CreatedDatetime)
                && checker.AreAnyTargetsMatch(authority.Targets, targets)
                && authority.Methods.Contains(method)
                && checker.AreAnyConditionsMatch(authority.Conditions, resources);
        }

        /// <summary>
        /// An authority written with the daemon's default names, read back by name as the core
        /// reads it.
        /// </summary>
        private static AuthorityData ParseAsCore(string type, string expirationType, string conditionName, string conditionType, string conditionValue, string targetType, params string[] methods)
        {
            return new AuthorityData
            {
                Name = "InstallProvider",
                AuthorityType = Enum.Parse<AuthorityType>(type),
                ActionType = Enum.Parse<ActionType>("Allow"),
                CreatedDatetime = DateTimeOffset.Now,
                ExpirationDatetime = new ExpirationDatetime { Type = Enum.Parse<ExpirationDatetimeType>(expirationType) },
                Conditions = new[]
                {
                    new AuthCondition
                    {
                        Name = Enum.Parse<AuthConditionName>(conditionName),
                        Type = Enum.Parse<AuthConditionType>(conditionType),
                        Value = conditionValue,
                    },
                },
                Targets = new[] { new AuthTarget { Type = Enum.Parse<AuthTargetType>(targetType) } },
                Methods = methods,
            };
        }

        [Fact]
        public void DefaultLoopbackAuthorityMatchesLoopbackClientAndRefusesOthers()
        {
            var authority = ParseAsCore("FullAccess", "IndefinitePeriodLocking", "Address", "IpAddressRange", "127.0.0.1", "Others", "RemoteEngine.InstallProvider");

            var fromLoopback = new ConnectionResources(IPAddress.Loopback, IPAddress.Loopback);
            var fromElsewhere = new ConnectionResources(IPAddress.Parse("192.0.2.10"), IPAddress.Loopback);

            Assert.True(Permits(authority, "RemoteEngine.InstallProvider", Array.Empty<AuthTarget>(), fromLoopback));
            Assert.False(Permits(authority, "RemoteEngine.InstallProvider", Array.Empty<AuthTarget>(), fromElsewhere));
            Assert.False(Permits(authority, "RemoteEngine.Restart", Array.Empty<AuthTarget>(), fromLoopback));
        }

        [Fact]
        public void ExpiryRules()
        {
            var checker = new ConditionChecker();
            var now = DateTimeOffset.Now;

            Assert.True(checker.IsNotExpired(new ExpirationDatetime { Type = ExpirationDatetimeType.Perpetual }, DateTimeOffset.MinValue));
            Assert.True(checker.IsNotExpired(new ExpirationDatetime { Type = ExpirationDatetimeType.Absolute, Value = now.AddHours(1).ToString("o") }, now));
            Assert.False(checker.IsNotExpired(new ExpirationDatetime { Type = ExpirationDatetimeType.Absolute, Value = now.AddHours(-1).ToString("o") }, now));

            // Relative values count tenths of a second from the creation time: 600 is one minute.
            Assert.True(checker.IsNotExpired(new ExpirationDatetime { Type = ExpirationDatetimeType.Relative, Value = "600" }, now));
            Assert.False(checker.IsNotExpired(new ExpirationDatetime { Type = ExpirationDatetimeType.Relative, Value = "600" }, now.AddMinutes(-2)));

            Assert.Throws<InvalidOperationException>(() => checker.IsNotExpired(new ExpirationDatetime { Type = (ExpirationDatetimeType)99 }, now));
            Assert.Throws<FormatException>(() => checker.IsNotExpired(new ExpirationDatetime { Type = ExpirationDatetimeType.Absolute, Value = "soon" }, now));
        }

        [Fact]
        public void TargetRules()
        {
            var checker = new ConditionChecker();
            var all = new AuthTarget { Type = AuthTargetType.All };
            var providerA = new AuthTarget { Type = AuthTargetType.UniqueId, Name = "provider-a" };
            var providerB = new AuthTarget { Type = AuthTargetType.UniqueId, Name = "provider-b" };
            var categoryA = new AuthTarget { Type = AuthTargetType.Category, Name = "provider-a" };

            // All on either side matches anything, even nothing.
            Assert.True(checker.AreAnyTargetsMatch(new[] { all }, Array.Empty<AuthTarget>()));
            Assert.True(checker.AreAnyTargetsMatch(new[] { providerB }, new[] { providerA, all }));

            // Otherwise type and name must both agree.
            Assert.True(checker.AreAnyTargetsMatch(new[] { new AuthTarget { Type = AuthTargetType.User, Name = "provider-a" } }, new[] { providerA, categoryA }));
            Assert.False(checker.AreAnyTargetsMatch(new[] { providerB }, new[] { providerA, categoryA }));
            Assert.False(checker.AreAnyTargetsMatch(new[] { categoryA }, new[] { providerA }));
            Assert.False(checker.AreAnyTargetsMatch(Array.Empty<AuthTarget>(), Array.Empty<AuthTarget>()));
        }

        [Fact]
        public void ConditionRules()
        {
            var checker = new ConditionChecker();
            var client = IPAddress.Parse("10.1.2.3");
            var resources = new ConnectionResources(client, IPAddress.Loopback,
                new Dictionary<AuthConditionName, string> { [AuthConditionName.SelfIpAddress] = "Engine-01" });

            AuthCondition Ip(string value, AuthConditionName name = AuthConditionName.DstIpAddress) =>
                new AuthCondition { Name = name, Type = AuthConditionType.IPAddress, Value = value };

            // No conditions: matched.
            Assert.True(checker.AreAnyConditionsMatch(Array.Empty<AuthCondition>(), resources));

            // Addresses: exact, CIDR range, outside the range.
            Assert.True(checker.AreAnyConditionsMatch(new[] { Ip("10.1.2.3") }, resources));
            Assert.True(checker.AreAnyConditionsMatch(new[] { Ip("10.1.0.0/16") }, resources));
            Assert.False(checker.AreAnyConditionsMatch(new[] { Ip("10.2.0.0/16") }, resources));
            Assert.False(checker.AreAnyConditionsMatch(new[] { Ip("not-an-address") }, resources));

            // All conditions must hold: one failing condition refuses.
            Assert.True(checker.AreAnyConditionsMatch(new[] { Ip("10.0.0.0/8"), Ip("127.0.0.1", AuthConditionName.SelfIpAddress) }, resources));
            Assert.False(checker.AreAnyConditionsMatch(new[] { Ip("10.0.0.0/8"), Ip("192.0.2.1", AuthConditionName.SelfIpAddress) }, resources));

            // Strings compare exactly; regular expressions match anywhere unless anchored.
            var str = new AuthCondition { Name = AuthConditionName.SelfIpAddress, Type = AuthConditionType.String, Value = "Engine-01" };
            Assert.True(checker.AreAnyConditionsMatch(new[] { str }, resources));
            str.Value = "engine-01";
            Assert.False(checker.AreAnyConditionsMatch(new[] { str }, resources));
            var regex = new AuthCondition { Name = AuthConditionName.SelfIpAddress, Type = AuthConditionType.Regex, Value = "^Engine-\\d+$" };
            Assert.True(checker.AreAnyConditionsMatch(new[] { regex }, resources));

            // A condition whose value the system cannot supply is skipped, alone or beside others;
            // the remaining conditions decide.
            var noValue = new AuthCondition { Name = AuthConditionName.DstIpAddress, Type = AuthConditionType.String, Value = "x" };
            Assert.True(checker.AreAnyConditionsMatch(new[] { noValue }, resources));
            Assert.True(checker.AreAnyConditionsMatch(new[] { Ip("10.0.0.0/8"), noValue }, resources));
            Assert.False(checker.AreAnyConditionsMatch(new[] { noValue, Ip("10.2.0.0/16") }, resources));

            // Types the checker does not evaluate refuse.
            var startsWith = new AuthCondition { Name = AuthConditionName.SelfIpAddress, Type = AuthConditionType.StartsWith, Value = "Engine" };
            Assert.False(checker.AreAnyConditionsMatch(new[] { startsWith }, resources));
        }

        [Fact]
        public void Ipv6RangeConditionMatchesOnlyItsOwnPrefix()
        {
            var checker = new ConditionChecker();
            var resources = new ConnectionResources(IPAddress.Parse("2001:db8:1::5"), IPAddress.IPv6Loopback);

            AuthCondition Ip(string value) =>
                new AuthCondition { Name = AuthConditionName.DstIpAddress, Type = AuthConditionType.IPAddress, Value = value };

            Assert.True(checker.AreAnyConditionsMatch(new[] { Ip("2001:db8:1::/48") }, resources));
            Assert.False(checker.AreAnyConditionsMatch(new[] { Ip("2001:db8:2::/48") }, resources));
            // An IPv6 range never holds an IPv4 client.
            Assert.False(checker.AreAnyConditionsMatch(new[] { Ip("2001:db8:1::/64") }, new ConnectionResources(IPAddress.Parse("10.1.2.3"), IPAddress.Loopback)));
        }

        private static Galvolix.Auth.ResourceAuthority AllowRead(params UserCondition[] users) =>
            new Galvolix.Auth.ResourceAuthority(
                new SrcConditions(users, Array.Empty<GroupCondition>(), Array.Empty<IPAddressCondition>()),
                new DateTimeCondition(DateTime.UtcNow.AddDays(1)), "read", Galvolix.Auth.AuthorityEffectType.Allow, "");

        [Fact]
        public void EvaluatorCachesPerCallerAndSeesRuleChanges()
        {
            var evaluator = new AuthorityEvaluator(AllowRead(new UserCondition(new Regex("^ab$"))));
            Assert.Equal(AuthorityEffectType.Allow, evaluator.Evaluate("ab", new[] { "c" }, IPAddress.Loopback, IPAddress.Loopback, "read"));
            Assert.Equal(AuthorityEffectType.ImplicitDeny, evaluator.Evaluate("a", new[] { "bc" }, IPAddress.Loopback, IPAddress.Loopback, "read"));

            var empty = new AuthorityEvaluator();
            Assert.Equal(AuthorityEffectType.ImplicitDeny, empty.Evaluate("user", new[] { "g" }, IPAddress.Loopback, IPAddress.Loopback, "read"));
            empty.AddResourceAuthority(AllowRead());
            Assert.Equal(AuthorityEffectType.Allow, empty.Evaluate("user", new[] { "g" }, IPAddress.Loopback, IPAddress.Loopback, "read"));
        }
    }
}
