namespace kbdconfig
{
    /// <summary>
    /// Strongly-typed resource class for looking up localized strings
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCode]
    internal class Strings
    {
        private static System.Resources.ResourceManager resourceMan;
        private static System.Globalization.CultureInfo resourceCulture;

        internal Strings()
        {
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    System.Resources.ResourceManager manager = new System.Resources.ResourceManager("kbdconfig.Strings", typeof(Strings).Assembly);
                    resourceMan = manager;
                }
                return resourceMan;
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Globalization.CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static string BT_DiscoverableMode { get { return ResourceManager.GetString("BT_DiscoverableMode", resourceCulture); } }
        internal static string Cancel { get { return ResourceManager.GetString("Cancel", resourceCulture); } }
        internal static string Close { get { return ResourceManager.GetString("Close", resourceCulture); } }
        internal static string CloseWnd_Minimize { get { return ResourceManager.GetString("CloseWnd_Minimize", resourceCulture); } }
        internal static string DefAct_ExtendedEmulation { get { return ResourceManager.GetString("DefAct_ExtendedEmulation", resourceCulture); } }
        internal static string DefAct_KeyLearnTip { get { return ResourceManager.GetString("DefAct_KeyLearnTip", resourceCulture); } }
        internal static string DefAct_SelectedCurrent { get { return ResourceManager.GetString("DefAct_SelectedCurrent", resourceCulture); } }
        internal static string DefAct_SelectedKeyLabel { get { return ResourceManager.GetString("DefAct_SelectedKeyLabel", resourceCulture); } }
        internal static string DefAct_TargetLabel { get { return ResourceManager.GetString("DefAct_TargetLabel", resourceCulture); } }
        internal static string DefAct_TargetOther { get { return ResourceManager.GetString("DefAct_TargetOther", resourceCulture); } }
        internal static string DefAct_TargetThis { get { return ResourceManager.GetString("DefAct_TargetThis", resourceCulture); } }
        internal static string EmulateKey_KeyLabel { get { return ResourceManager.GetString("EmulateKey_KeyLabel", resourceCulture); } }
        internal static string EmulateKey_ManualKeyLabel { get { return ResourceManager.GetString("EmulateKey_ManualKeyLabel", resourceCulture); } }
        internal static string EmulateKey_SendToActiveWnd { get { return ResourceManager.GetString("EmulateKey_SendToActiveWnd", resourceCulture); } }
        internal static string EmulateKey_SendToLabel { get { return ResourceManager.GetString("EmulateKey_SendToLabel", resourceCulture); } }
        internal static string EmulateKey_SendToSystem { get { return ResourceManager.GetString("EmulateKey_SendToSystem", resourceCulture); } }
        internal static string Exceptions_MenuAdd { get { return ResourceManager.GetString("Exceptions_MenuAdd", resourceCulture); } }
        internal static string Exceptions_MenuRemove { get { return ResourceManager.GetString("Exceptions_MenuRemove", resourceCulture); } }
        internal static string Exceptions_MenuRemoveAll { get { return ResourceManager.GetString("Exceptions_MenuRemoveAll", resourceCulture); } }
        internal static string Exceptions_TargetClass { get { return ResourceManager.GetString("Exceptions_TargetClass", resourceCulture); } }
        internal static string Exceptions_TargetLabel { get { return ResourceManager.GetString("Exceptions_TargetLabel", resourceCulture); } }
        internal static string Exceptions_TargetProcess { get { return ResourceManager.GetString("Exceptions_TargetProcess", resourceCulture); } }
        internal static string Exceptions_TargetText { get { return ResourceManager.GetString("Exceptions_TargetText", resourceCulture); } }
        internal static string Exceptions_Title { get { return ResourceManager.GetString("Exceptions_Title", resourceCulture); } }
        internal static string KeyEdit_ActionBTToggle { get { return ResourceManager.GetString("KeyEdit_ActionBTToggle", resourceCulture); } }
        internal static string KeyEdit_ActionCloseWnd { get { return ResourceManager.GetString("KeyEdit_ActionCloseWnd", resourceCulture); } }
        internal static string KeyEdit_ActionDefaultKeyAct { get { return ResourceManager.GetString("KeyEdit_ActionDefaultKeyAct", resourceCulture); } }
        internal static string KeyEdit_ActionEmulateKey { get { return ResourceManager.GetString("KeyEdit_ActionEmulateKey", resourceCulture); } }
        internal static string KeyEdit_ActionNone { get { return ResourceManager.GetString("KeyEdit_ActionNone", resourceCulture); } }
        internal static string KeyEdit_ActionPowerManagement { get { return ResourceManager.GetString("KeyEdit_ActionPowerManagement", resourceCulture); } }
        internal static string KeyEdit_ActionRunProgram { get { return ResourceManager.GetString("KeyEdit_ActionRunProgram", resourceCulture); } }
        internal static string KeyEdit_ActionScreenRotation { get { return ResourceManager.GetString("KeyEdit_ActionScreenRotation", resourceCulture); } }
        internal static string KeyEdit_ActionSendText { get { return ResourceManager.GetString("KeyEdit_ActionSendText", resourceCulture); } }
        internal static string KeyEdit_ActionsLabel { get { return ResourceManager.GetString("KeyEdit_ActionsLabel", resourceCulture); } }
        internal static string KeyEdit_ActionSwitchToWnd { get { return ResourceManager.GetString("KeyEdit_ActionSwitchToWnd", resourceCulture); } }
        internal static string KeyEdit_ActionTerminateData { get { return ResourceManager.GetString("KeyEdit_ActionTerminateData", resourceCulture); } }
        internal static string KeyEdit_ActionTypeLabel { get { return ResourceManager.GetString("KeyEdit_ActionTypeLabel", resourceCulture); } }
        internal static string KeyEdit_ActionWiFiToggle { get { return ResourceManager.GetString("KeyEdit_ActionWiFiToggle", resourceCulture); } }
        internal static string KeyEdit_EventClick { get { return ResourceManager.GetString("KeyEdit_EventClick", resourceCulture); } }
        internal static string KeyEdit_EventDoubleClick { get { return ResourceManager.GetString("KeyEdit_EventDoubleClick", resourceCulture); } }
        internal static string KeyEdit_EventLabel { get { return ResourceManager.GetString("KeyEdit_EventLabel", resourceCulture); } }
        internal static string KeyEdit_EventLongPress { get { return ResourceManager.GetString("KeyEdit_EventLongPress", resourceCulture); } }
        internal static string KeyEdit_EventTripleClick { get { return ResourceManager.GetString("KeyEdit_EventTripleClick", resourceCulture); } }
        internal static string KeyEdit_KeyLabel { get { return ResourceManager.GetString("KeyEdit_KeyLabel", resourceCulture); } }
        internal static string KeyEdit_KeyModeLabel { get { return ResourceManager.GetString("KeyEdit_KeyModeLabel", resourceCulture); } }
        internal static string KeyEdit_MatchClass { get { return ResourceManager.GetString("KeyEdit_MatchClass", resourceCulture); } }
        internal static string KeyEdit_MatchProcess { get { return ResourceManager.GetString("KeyEdit_MatchProcess", resourceCulture); } }
        internal static string KeyEdit_MatchText { get { return ResourceManager.GetString("KeyEdit_MatchText", resourceCulture); } }
        internal static string KeyEdit_ModeActions { get { return ResourceManager.GetString("KeyEdit_ModeActions", resourceCulture); } }
        internal static string KeyEdit_ModeDirectMapping { get { return ResourceManager.GetString("KeyEdit_ModeDirectMapping", resourceCulture); } }
        internal static string KeyEdit_ModeDontRemap { get { return ResourceManager.GetString("KeyEdit_ModeDontRemap", resourceCulture); } }
        internal static string KeyEdit_RepeatActionsLabel { get { return ResourceManager.GetString("KeyEdit_RepeatActionsLabel", resourceCulture); } }
        internal static string KeyEdit_RepeatKeyLabel { get { return ResourceManager.GetString("KeyEdit_RepeatKeyLabel", resourceCulture); } }
        internal static string KeyEdit_RuleLabel { get { return ResourceManager.GetString("KeyEdit_RuleLabel", resourceCulture); } }
        internal static string KeyEdit_RuleNameLabel { get { return ResourceManager.GetString("KeyEdit_RuleNameLabel", resourceCulture); } }
        internal static string KeyEdit_Title { get { return ResourceManager.GetString("KeyEdit_Title", resourceCulture); } }
        internal static string KeyLearn_ModFN { get { return ResourceManager.GetString("KeyLearn_ModFN", resourceCulture); } }
        internal static string KeyLearn_ModifierLabel { get { return ResourceManager.GetString("KeyLearn_ModifierLabel", resourceCulture); } }
        internal static string KeyLearn_ModNone { get { return ResourceManager.GetString("KeyLearn_ModNone", resourceCulture); } }
        internal static string KeyLearn_ModShift { get { return ResourceManager.GetString("KeyLearn_ModShift", resourceCulture); } }
        internal static string KeyLearn_TipLabel { get { return ResourceManager.GetString("KeyLearn_TipLabel", resourceCulture); } }
        internal static string KeyLearn_Title { get { return ResourceManager.GetString("KeyLearn_Title", resourceCulture); } }
        internal static string MainForm_KeyMenuEdit { get { return ResourceManager.GetString("MainForm_KeyMenuEdit", resourceCulture); } }
        internal static string MainForm_KeyMenuRemove { get { return ResourceManager.GetString("MainForm_KeyMenuRemove", resourceCulture); } }
        internal static string MainForm_ListRowKeys { get { return ResourceManager.GetString("MainForm_ListRowKeys", resourceCulture); } }
        internal static string MainForm_ListRowRules { get { return ResourceManager.GetString("MainForm_ListRowRules", resourceCulture); } }
        internal static string MainForm_Menu { get { return ResourceManager.GetString("MainForm_Menu", resourceCulture); } }
        internal static string MainForm_MenuAbout { get { return ResourceManager.GetString("MainForm_MenuAbout", resourceCulture); } }
        internal static string MainForm_MenuAddKey { get { return ResourceManager.GetString("MainForm_MenuAddKey", resourceCulture); } }
        internal static string MainForm_MenuConfig { get { return ResourceManager.GetString("MainForm_MenuConfig", resourceCulture); } }
        internal static string MainForm_MenuConfigLoad { get { return ResourceManager.GetString("MainForm_MenuConfigLoad", resourceCulture); } }
        internal static string MainForm_MenuConfigSave { get { return ResourceManager.GetString("MainForm_MenuConfigSave", resourceCulture); } }
        internal static string MainForm_MenuExceptions { get { return ResourceManager.GetString("MainForm_MenuExceptions", resourceCulture); } }
        internal static string MainForm_MenuExit { get { return ResourceManager.GetString("MainForm_MenuExit", resourceCulture); } }
        internal static string MainForm_MenuRemoveAll { get { return ResourceManager.GetString("MainForm_MenuRemoveAll", resourceCulture); } }
        internal static string MainForm_MenuSettings { get { return ResourceManager.GetString("MainForm_MenuSettings", resourceCulture); } }
        internal static string MainForm_Title { get { return ResourceManager.GetString("MainForm_Title", resourceCulture); } }
        internal static string MainForm_UpdateConfig { get { return ResourceManager.GetString("MainForm_UpdateConfig", resourceCulture); } }
        internal static string Msg_ConfigLoadError { get { return ResourceManager.GetString("Msg_ConfigLoadError", resourceCulture); } }
        internal static string Msg_ConfigLoadSuccess { get { return ResourceManager.GetString("Msg_ConfigLoadSuccess", resourceCulture); } }
        internal static string Msg_ConfigSaveError { get { return ResourceManager.GetString("Msg_ConfigSaveError", resourceCulture); } }
        internal static string Msg_ConfigSaveSuccess { get { return ResourceManager.GetString("Msg_ConfigSaveSuccess", resourceCulture); } }
        internal static string Msg_ConfigUpdateError { get { return ResourceManager.GetString("Msg_ConfigUpdateError", resourceCulture); } }
        internal static string Msg_ConfigUpdateSuccess { get { return ResourceManager.GetString("Msg_ConfigUpdateSuccess", resourceCulture); } }
        internal static string Msg_ConfigVersionMistmatch { get { return ResourceManager.GetString("Msg_ConfigVersionMistmatch", resourceCulture); } }
        internal static string Msg_Device { get { return ResourceManager.GetString("Msg_Device", resourceCulture); } }
        internal static string Msg_DriverNotFound { get { return ResourceManager.GetString("Msg_DriverNotFound", resourceCulture); } }
        internal static string Msg_FileOverwritePropmt { get { return ResourceManager.GetString("Msg_FileOverwritePropmt", resourceCulture); } }
        internal static string Msg_RemoveAllExceptions { get { return ResourceManager.GetString("Msg_RemoveAllExceptions", resourceCulture); } }
        internal static string Msg_RemoveAllKeys { get { return ResourceManager.GetString("Msg_RemoveAllKeys", resourceCulture); } }
        internal static string Msg_RemoveKey { get { return ResourceManager.GetString("Msg_RemoveKey", resourceCulture); } }
        internal static string Msg_SelectConfigFile { get { return ResourceManager.GetString("Msg_SelectConfigFile", resourceCulture); } }
        internal static string Msg_SelectProgram { get { return ResourceManager.GetString("Msg_SelectProgram", resourceCulture); } }
        internal static string Msg_SettingsDoubleClickTimeout { get { return ResourceManager.GetString("Msg_SettingsDoubleClickTimeout", resourceCulture); } }
        internal static string Msg_SettingsLongPressDuration { get { return ResourceManager.GetString("Msg_SettingsLongPressDuration", resourceCulture); } }
        internal static string Msg_UnableToStartLearn { get { return ResourceManager.GetString("Msg_UnableToStartLearn", resourceCulture); } }
        internal static string OK { get { return ResourceManager.GetString("OK", resourceCulture); } }
        internal static string PowerManagement_TypeLabel { get { return ResourceManager.GetString("PowerManagement_TypeLabel", resourceCulture); } }
        internal static string PowerManagement_TypeReset { get { return ResourceManager.GetString("PowerManagement_TypeReset", resourceCulture); } }
        internal static string PowerManagement_TypeScreenToggle { get { return ResourceManager.GetString("PowerManagement_TypeScreenToggle", resourceCulture); } }
        internal static string PowerManagement_TypeSuspend { get { return ResourceManager.GetString("PowerManagement_TypeSuspend", resourceCulture); } }
        internal static string RunProgram_ArgumentsLabel { get { return ResourceManager.GetString("RunProgram_ArgumentsLabel", resourceCulture); } }
        internal static string RunProgram_ProgramLabel { get { return ResourceManager.GetString("RunProgram_ProgramLabel", resourceCulture); } }
        internal static string ScreenRotation_AngleLabel { get { return ResourceManager.GetString("ScreenRotation_AngleLabel", resourceCulture); } }
        internal static string ScreenRotation_TypeLabel { get { return ResourceManager.GetString("ScreenRotation_TypeLabel", resourceCulture); } }
        internal static string ScreenRotation_TypeRound { get { return ResourceManager.GetString("ScreenRotation_TypeRound", resourceCulture); } }
        internal static string ScreenRotation_TypeToggle { get { return ResourceManager.GetString("ScreenRotation_TypeToggle", resourceCulture); } }
        internal static string SelectFile_FileNameLabel { get { return ResourceManager.GetString("SelectFile_FileNameLabel", resourceCulture); } }
        internal static string SendText_MethodKeyEmulation { get { return ResourceManager.GetString("SendText_MethodKeyEmulation", resourceCulture); } }
        internal static string SendText_MethodLabel { get { return ResourceManager.GetString("SendText_MethodLabel", resourceCulture); } }
        internal static string SendText_MethodPaste { get { return ResourceManager.GetString("SendText_MethodPaste", resourceCulture); } }
        internal static string SendText_TextLabel { get { return ResourceManager.GetString("SendText_TextLabel", resourceCulture); } }
        internal static string Settings_ConfigUpdateTip { get { return ResourceManager.GetString("Settings_ConfigUpdateTip", resourceCulture); } }
        internal static string Settings_DoubleClickTimeoutLabel { get { return ResourceManager.GetString("Settings_DoubleClickTimeoutLabel", resourceCulture); } }
        internal static string Settings_LongPressDurationLabel { get { return ResourceManager.GetString("Settings_LongPressDurationLabel", resourceCulture); } }
        internal static string Settings_RemapOnLock { get { return ResourceManager.GetString("Settings_RemapOnLock", resourceCulture); } }
        internal static string Settings_Title { get { return ResourceManager.GetString("Settings_Title", resourceCulture); } }
        internal static string Settings_VibrateOnAction { get { return ResourceManager.GetString("Settings_VibrateOnAction", resourceCulture); } }
        internal static string Settings_VibrateOnPress { get { return ResourceManager.GetString("Settings_VibrateOnPress", resourceCulture); } }
        internal static string SwitchToWnd_BrosweText { get { return ResourceManager.GetString("SwitchToWnd_BrosweText", resourceCulture); } }
        internal static string SwitchToWnd_ClassLabel { get { return ResourceManager.GetString("SwitchToWnd_ClassLabel", resourceCulture); } }
        internal static string SwitchToWnd_TextLabel { get { return ResourceManager.GetString("SwitchToWnd_TextLabel", resourceCulture); } }
        internal static string WindowSelection_CatchText { get { return ResourceManager.GetString("WindowSelection_CatchText", resourceCulture); } }
        internal static string WindowSelection_ManualText { get { return ResourceManager.GetString("WindowSelection_ManualText", resourceCulture); } }
        internal static string WindowSelection_TipLabel { get { return ResourceManager.GetString("WindowSelection_TipLabel", resourceCulture); } }
        internal static string WindowSelection_Title { get { return ResourceManager.GetString("WindowSelection_Title", resourceCulture); } }
    }
}
