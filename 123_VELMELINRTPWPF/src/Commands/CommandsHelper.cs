/*
 * Builds and caches CommandHandler objects for the save, create, validate and edit commands, and
 * lets callers re-raise their can-execute state. Each Get method passes a fixed key, the caller's
 * action and its own CanExecuteHelper checks to GetCommandHandler. GetCommandHandler stores the
 * handler under that key and action in a two-level dictionary. Each RaiseCanExecute method looks
 * up its key in the same dictionary, so the matching Get method must have run at least once first.
 */
using VELMELIN.RTK.WPF.Utilities;
using System;
using System.Collections.Generic;
using VELMELIN.RTP.WPF.Helpers;

namespace VELMELIN.RTP.WPF.Commands
{
    public class CommandsHelper
    {
        /// <summary>
        /// Built once with its own ServiceLocatorHelper; every check lambda made in the Get methods
        /// calls into this instance.
        /// </summary>
        private readonly CanExecuteHelper _canExecuteHelper;
        /// <summary>
        /// The outer key is the Get method's name string and the inner key is the action delegate,
        /// so one command kind can hold several handlers, one per distinct action.
        /// </summary>
        private Dictionary<string, Dictionary<Action<object>, CommandHandler>> _actionToCommand;

        public CommandsHelper()
        {
            _canExecuteHelper = new CanExecuteHelper(new ServiceLocatorHelper());
            _actionToCommand = new Dictionary<string, Dictionary<Action<object>, CommandHandler>>();
        }

        public CommandHandler GetSaveTableCommand(Action<object> action)
        {
            return GetCommandHandler(
                "GetSaveTableCommand",
                action,
                parameter => _canExecuteHelper.CheckIsContainerLoaded(parameter),
                parameter => _canExecuteHelper.CheckSelectedTabContainsUnsavedData(parameter)
            );
        }
        public void RaiseCanExecuteSaveTableCommand()
        {
            // Throws KeyNotFoundException if GetSaveTableCommand has not been called yet;
            // otherwise notifies every handler stored under that key, whatever its action.
            RaiseCanExecute(_actionToCommand["GetSaveTableCommand"]);
        }

        public CommandHandler GetSaveAllCommand(Action<object> action)
        {
            return GetCommandHandler(
                "GetSaveAllCommand",
                action, 
                parameter => _canExecuteHelper.CheckIsContainerLoaded(parameter),
                parameter => _canExecuteHelper.CheckAnyTabContainsUnsavedData(parameter)
            );
        }
        public void RaiseCanExecuteSaveAllCommand()
        {
            RaiseCanExecute(_actionToCommand["GetSaveAllCommand"]);
        }

        public CommandHandler GetCreateNewContainerCommand(Action<object> action)
        {
            return GetCommandHandler(
                "GetCreateNewContainerCommand",
                action, 
                parameter => true
            );
        }
        public void RaiseCanExecuteCreateNewContainerCommand()
        {
            RaiseCanExecute(_actionToCommand["GetCreateNewContainerCommand"]);
        }

        public CommandHandler GetValidateReportCommand(Action<object> action)
        {
            return GetCommandHandler(
                "GetValidateReportCommand",
                action, 
                parameter => _canExecuteHelper.CheckIsContainerLoaded(parameter),
                parameter => _canExecuteHelper.CheckAnyTableIsOpen(parameter)
            );
        }
        public void RaiseCanExecuteValidateReportCommand()
        {
            RaiseCanExecute(_actionToCommand["GetValidateReportCommand"]);
        }

        public CommandHandler GetValidateTableCommand(Action<object> action)
        {
            return GetCommandHandler(
                "GetValidateTableCommand",
                action, 
                parameter => _canExecuteHelper.CheckAnyTableIsOpen(parameter),
                parameter => _canExecuteHelper.CheckIsContainerLoaded(parameter)
            );
        }
        public void RaiseCanExecuteValidateTableCommand()
        {
            RaiseCanExecute(_actionToCommand["GetValidateTableCommand"]);
        }

        public CommandHandler GetEditReportCommand(Action<object> action)
        {
            return GetCommandHandler(
                "GetEditReportCommand",
                action, 
                parameter => _canExecuteHelper.CheckIsContainerLoaded(parameter)
            );
        }
        public void RaiseCanExecuteEditReportCommand()
        {
            RaiseCanExecute(_actionToCommand["GetEditReportCommand"]);
        }

        private void RaiseCanExecute(Dictionary<Action<object>, CommandHandler> commands)
        {
            foreach (CommandHandler c in commands.Values)
            {
                c?.RaiseCanExecuteChanged();
            }
            
        }

        private CommandHandler GetCommandHandler(string functionType, Action<object> action, params Func<object, bool>[] checkFunctions)
        {
            // Delegates compare equal when they call the same method on the same target, so a
            // repeat request with such a delegate returns the handler created earlier instead of a
            // second one.
            if (_actionToCommand.ContainsKey(functionType) && _actionToCommand[functionType].ContainsKey(action))
            {
                return _actionToCommand[functionType][action];
            }

            CommandHandler commandHandler = new CommandHandler(action, checkFunctions);

            // The inner dictionary is created lazily the first time a key is seen; the Add below
            // cannot collide because the lookup above has already returned for an existing action.
            if (!_actionToCommand.ContainsKey(functionType))
            {
                _actionToCommand.Add(functionType, new Dictionary<Action<object>, CommandHandler>());
            }

            _actionToCommand[functionType].Add(action, commandHandler);

            return commandHandler;
        }

    }
}
