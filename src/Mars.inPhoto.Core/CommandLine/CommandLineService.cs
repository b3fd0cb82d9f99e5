/*
 * Builds the effective command line. Default arguments stored as a string array in the
 * application's registry key are read first, the user's arguments are laid over them, and the
 * result is parsed into Parameters. A parse error at any stage is logged and shown as a warning
 * instead of being thrown. CommandLine keeps only the user's raw arguments joined with spaces,
 * without the registry part.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Mars.Common;
using Mars.Common.CommandLineParsing;
using Mars.Common.Logging;
using Mars.inPhoto.Core.Services;
using Mars.inPhoto.Core.Properties;

namespace Mars.inPhoto.Core.CommandLine
{
    class CommandLineService : ICommandLineService
    {
        public CommandLineParameters Parameters { get; private set; }
        public string CommandLine { get; private set; }

        private readonly IMessagingService messagingService;

        internal CommandLineService(string[] args, IMessagingService messagingService)
        {
            this.messagingService = messagingService;
            Initialize(args);
        }

        private void Initialize(string[] args)
        {
            var cmdLine = ReadCommandLineFromRegistry();
            // User arguments override registry arguments key by key. For example, registry
            // Profile=A with user Profile=B gives B.
            MergeUserArgs(cmdLine, args);

            // Parameters is created before parsing, so it is never null even when parsing fails.
            Parameters = new CommandLineParameters();
            ParseArguments(cmdLine);
            CommandLine = string.Join(" ", args);
        }

        private void ParseArguments(CommandLineDictionary cmdLine)
        {
            try
            {
                CommandLineParser.ParseArguments(Parameters, cmdLine);
            }
            catch (ArgumentException ex)
            {
                Log.WarnFormat("Invalid command line: {0}", ex);
                messagingService.Warn(Resources.InvalidCommandLine);
            }
        }

        private void MergeUserArgs(CommandLineDictionary cmdLine, IEnumerable<string> args)
        {
            var userCmdLine = new CommandLineDictionary();
            // If the user's arguments are invalid, this empty dictionary stays in place and only
            // the registry arguments apply.
            try
            {
                userCmdLine = CommandLineDictionary.FromArguments(args);
            }
            catch (ArgumentException ex)
            {
                Log.WarnFormat("Invalid command line: {0}", ex);
                messagingService.Warn(Resources.InvalidCommandLine);
            }
            foreach (KeyValuePair<string, string> param in userCmdLine)
            {
                cmdLine[param.Key] = param.Value;
            }
        }

        private CommandLineDictionary ReadCommandLineFromRegistry()
        {
            var regLine = new string[0];
            using (var regKey = AppInfo.OpenAppRegKey())
            {
                if (regKey != null)
                {
                    // A missing value, or one that is not a string array, keeps the empty array.
                    regLine = regKey.GetValue("CommandLine") as string[] ?? regLine;
                }
            }
            var cmdLine = new CommandLineDictionary();
            try
            {
                cmdLine = CommandLineDictionary.FromArguments(regLine);
            }
            catch (ArgumentException ex)
            {
                Log.WarnFormat("Invalid command line in registry: {0}", ex);
                messagingService.Warn(Resources.InvalidCommandLineInRegistry);
            }
            // Surrounding double quotes are stripped from the registry values. The pairs are
            // copied into a list first because the dictionary cannot be written while it is being
            // enumerated.
            var trimmedCmdLine = cmdLine.Select(param => new KeyValuePair<string, string>(param.Key, param.Value.Trim('\"')))
                                        .ToList();

            trimmedCmdLine.ForEach(param => cmdLine[param.Key] = param.Value);
            return cmdLine;
        }
    }
}
