/*
 * Parses the process command line once, at construction, for two optional options: a machine
 * settings root directory and a user settings root directory. Their values are exposed as strings.
 */
using System.CommandLine;
using System.CommandLine.Parsing;

namespace ORiN3.Configurator.Arguments
{
    /// <summary>
    /// コマンドライン引数を定義
    /// </summary>
    internal class Argument
    {
        private readonly ParseResult _parseResult;

        private readonly Option<string> _machineDirOption = new Option<string>(
            aliases: ["--machinedir", "-m"],
            description: "The path to the root directory of the machine settings.");

        private readonly Option<string> _userDirOption = new Option<string>(
            aliases: ["--userdir", "-u"],
            description: "The path to the root directory of the user settings.");

        public Argument()
        {
            string[] args = Environment.GetCommandLineArgs();
            var rootCommand = new RootCommand("")
            {
                _machineDirOption,
                _userDirOption,
            };

            _parseResult = rootCommand.Parse(args);
        }
        
        /// <summary>
        /// Both properties read from the parse result stored by the constructor. An option that was
        /// not given yields an empty string instead of null.
        /// </summary>
        public string MachineDir => _parseResult.GetValueForOption(_machineDirOption) ?? string.Empty;

        public string UserDir => _parseResult.GetValueForOption(_userDirOption) ?? string.Empty;
    }
}
