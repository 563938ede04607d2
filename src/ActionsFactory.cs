/*
 * Maps between ActionInfo.ActionType and action objects. GetActionType turns a saved type name
 * back into the enum by comparing it against each member's name. CreateAction builds a new action
 * of a given type, using the subclass that matches that type.
 */
using System;

namespace kbdconfig
{
    /// <summary>
    /// Makes actions from their type, and reads back the type name that ActionInfo.Save writes.
    /// </summary>
    public class ActionsFactory
    {
        /// <summary>
        /// An unknown name gives None.
        /// </summary>
        public static ActionInfo.ActionType GetActionType(string name)
        {
            // The comparison is exact and case-sensitive. "SendText" gives SendText, while
            // "sendtext" or an empty name falls through to None.
            foreach (ActionInfo.ActionType type in Enum.GetValues(typeof(ActionInfo.ActionType)))
            {
                if (type.ToString() == name)
                    return type;
            }
            return ActionInfo.ActionType.None;
        }

        /// <summary>
        /// Each call creates a new object, so a caller can put the result into a sequence without
        /// sharing it with another entry.
        /// </summary>
        public static ActionInfo CreateAction(ActionInfo.ActionType type)
        {
            switch (type)
            {
                case ActionInfo.ActionType.RunProgram: return new RunProgramAction();
                case ActionInfo.ActionType.EmulateKeyPress: return new EmulateKeyPressAction();
                case ActionInfo.ActionType.SendText: return new SendTextAction();
                case ActionInfo.ActionType.SwitchToWindow: return new SwitchToWindowAction();
                case ActionInfo.ActionType.CloseWindow: return new CloseWindowAction();
                case ActionInfo.ActionType.BTToggle: return new BTToggleAction();
                case ActionInfo.ActionType.WIFIToggle: return new WIFIToggleAction();
                case ActionInfo.ActionType.PowerManagement: return new PowerManagementAction();
                case ActionInfo.ActionType.ScreenRotation: return new ScreenRotationAction();
                case ActionInfo.ActionType.TerminateDataConnection: return new TerminateDataConnectionAction();
                case ActionInfo.ActionType.DefaultKeyAction: return new DefaultKeyBehaviourAction();
                // None, and any enum value without a case here, gets a plain ActionInfo that
                // carries no options.
                default: return new ActionInfo();
            }
        }
    }
}
