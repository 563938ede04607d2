/*
 * Models the actions a key can be bound to: a base class holding the action kind, and one subclass
 * per kind holding that kind's settings. Each subclass sets its kind in its constructor, and Copy
 * builds a new instance of the same subclass with the same settings. Save adds entries to a string
 * dictionary after the base has added "ActionType", and Load reads the same keys back. Load
 * swallows a missing key or a parse failure, so fields read before the failure keep the loaded
 * value and the rest keep what they had. Display names come from a static list filled by
 * InitActionNames, indexed by enum value, so that method must run before GetActionName or ToString
 * return any text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Microsoft.Win32;

namespace kbdconfig
{
	public class ActionInfo
	{
		/// <summary>
		/// The numeric values double as indexes into the names list filled by InitActionNames, so
		/// the member order must match the order of the Add calls there.
		/// </summary>
		public enum ActionType
		{
			None = 0,
			RunProgram,
			EmulateKeyPress,
			SendText,
			SwitchToWindow,
			CloseWindow,
			BTToggle,
			WIFIToggle,
			PowerManagement,
			ScreenRotation,
			TerminateDataConnection,
			DefaultKeyAction,
		};

		/// <summary>
		/// Localized display names shared by all instances, where the position of a name is the
		/// ActionType value it belongs to; the list is empty until InitActionNames runs.
		/// </summary>
		private static List<string> actions = new List<string>();

		private ActionType type;

		public static void InitActionNames()
		{
			// Clearing first means a second call replaces the names instead of appending a second
			// set after the first.
			actions.Clear();

			actions.Add(Localization.GetString("KeyEdit_ActionNone"));
			actions.Add(Localization.GetString("KeyEdit_ActionRunProgram"));
			actions.Add(Localization.GetString("KeyEdit_ActionEmulateKey"));
			actions.Add(Localization.GetString("KeyEdit_ActionSendText"));
			actions.Add(Localization.GetString("KeyEdit_ActionSwitchToWnd"));
			actions.Add(Localization.GetString("KeyEdit_ActionCloseWnd"));
			actions.Add(Localization.GetString("KeyEdit_ActionBTToggle"));
			actions.Add(Localization.GetString("KeyEdit_ActionWiFiToggle"));
			actions.Add(Localization.GetString("KeyEdit_ActionPowerManagement"));
			actions.Add(Localization.GetString("KeyEdit_ActionScreenRotation"));
			actions.Add(Localization.GetString("KeyEdit_ActionTerminateData"));
			actions.Add(Localization.GetString("KeyEdit_ActionDefaultKeyAct"));
		}

		/// <summary>
		/// Casts the kind to a list index; the twelve names occupy indexes 0 to 11, so a cast value
		/// such as 12, a negative value, or any call made before InitActionNames returns an empty
		/// string.
		/// </summary>
		public static string GetActionName(ActionType type)
		{
			int pos = (int)type;
			string res = String.Empty;
			if (pos >= 0 && pos < actions.Count) res = actions[pos];
			return res;
		}

		public static string[] ActionNames
		{
			// ToArray returns a new array on each call, so callers cannot alter the shared list,
			// and an index into the result is an ActionType value.
			get { return actions.ToArray(); }
		}

		public ActionType Type
		{
			get { return type; }
			set { type = value; }
		}

		public virtual ActionInfo Copy()
		{
			// The base copy carries no settings and its Type is left at its default, None.
			return new ActionInfo();
		}

		public virtual void Save(Dictionary<string, string> values)
		{
			// Dictionary.Add throws if the key already exists, so the dictionary passed in must
			// not already hold these keys; every override calls this first, so "ActionType" is
			// added before the subclass entries.
			values.Add("ActionType", type.ToString());
		}

		/// <summary>
		/// Reads nothing; the kind is fixed by which subclass constructor ran, not by the stored
		/// "ActionType" entry.
		/// </summary>
		public virtual void Load(Dictionary<string, string> values)
		{
		}

		public override string ToString()
		{
			// Produces "name: info" when GetInfo returns text; the base GetInfo returns an empty
			// string, so only the name is shown.
			string val = GetActionName(type);
			string info = GetInfo();
			if (!String.IsNullOrEmpty(info)) val += ": " + info;
			return val;
		}

		protected virtual string GetInfo()
		{
			return String.Empty;
		}
	}

	

	/// <summary>
	/// Stores the program path and argument string, both empty by default.
	/// </summary>
	public class RunProgramAction: ActionInfo
	{
		private string programPath = "";

		public string Path
		{
			get { return programPath; }
			set { programPath = value; }
		}

		private string programArg = "";

		public string Argument
		{
			get { return programArg; }
			set { programArg = value; }
		}

		public RunProgramAction():base()
		{
			Type = ActionType.RunProgram;
		}

		public override ActionInfo Copy()
		{
			RunProgramAction action = new RunProgramAction();
			action.Path = programPath;
			action.Argument = programArg;
			return action;
		}

		public override void Save(Dictionary<string, string> values)
		{
			base.Save(values);

			values.Add("Path", programPath);
			values.Add("Argument", programArg);
		}

		public override void Load(Dictionary<string, string> values)
		{
			base.Load(values);

			// Path is read before Argument: a missing "Argument" still loads the path, while a
			// missing "Path" leaves both unchanged.
			try
			{
				programPath = values["Path"];
				programArg = values["Argument"];
			}
			catch (Exception) { }
		}
	}


	public class EmulateKeyPressAction: ActionInfo
	{
		public enum Target
		{
			OS = 0,
			ActiveWindow
		};

		/// <summary>
		/// -1 marks a key that has not been set, and Save writes it as "-1".
		/// </summary>
		private int keyCode = -1;

		public int KeyCode
		{
			get { return keyCode; }
			set { keyCode = value; }
		}

		/// <summary>
		/// Defaults to OS (0), and keeps its current value when the stored name matches neither
		/// case.
		/// </summary>
		private Target target;

		public Target SendTarget
		{
			get { return target; }
			set { target = value; }
		}

		private bool shift = false;

		public bool Shift
		{
			get { return shift; }
			set { shift = value; }
		}

		private bool alt = false;

		public bool Alt
		{
			get { return alt; }
			set { alt = value; }
		}

		private bool ctrl = false;

		public bool Ctrl
		{
			get { return ctrl; }
			set { ctrl = value; }
		}

		/// <summary>
		/// Saved under the key "Win", not "LWin".
		/// </summary>
		private bool lwin = false;

		public bool LWin
		{
			get { return lwin; }
			set { lwin = value; }
		}

		private bool rwin = false;

		public bool RWin
		{
			get { return rwin; }
			set { rwin = value; }
		}

		private bool action;

		public bool Action
		{
			get { return action; }
			set { action = value; }
		}

		public EmulateKeyPressAction():base()
		{
			Type = ActionType.EmulateKeyPress;
		}

		public override ActionInfo Copy()
		{
			EmulateKeyPressAction action = new EmulateKeyPressAction();
			action.KeyCode = keyCode;
			action.SendTarget = target;
			action.Ctrl = ctrl;
			action.Shift = shift;
			action.Alt = alt;
			action.LWin = lwin;
			action.RWin = rwin;
			// The local variable named action shadows the field, hence this.action.
			action.Action = this.action;
			return action;
		}

		public override void Save(Dictionary<string, string> values)
		{
			base.Save(values);

			// Enums are written by member name and bools as "True" or "False", which Load reads
			// back while ignoring case.
			values.Add("KeyCode", keyCode.ToString());
			values.Add("Target", target.ToString());
			values.Add("Ctrl", ctrl.ToString());
			values.Add("Shift", shift.ToString());
			values.Add("Alt", alt.ToString());
			values.Add("Win", lwin.ToString());
			values.Add("RWin", rwin.ToString());
			values.Add("Action", action.ToString());
		}

		public override void Load(Dictionary<string, string> values)
		{
			base.Load(values);

			// Keys are read in the order they are written, and the first missing key or unparsable
			// value stops the rest; for example, a non-numeric "KeyCode" leaves the target and all
			// modifiers unchanged.
			try
			{
				keyCode = int.Parse(values["KeyCode"]);

				switch (values["Target"].ToLower())
				{
					case "os":
						{
							target = Target.OS;
						} break;
					case "activewindow":
						{
							target = Target.ActiveWindow;
						} break;
				}

				ctrl = bool.Parse(values["Ctrl"]);
				shift = bool.Parse(values["Shift"]);
				alt = bool.Parse(values["Alt"]);
				lwin = bool.Parse(values["Win"]);
				rwin = bool.Parse(values["RWin"]);
				action = bool.Parse(values["Action"]);
			}
			catch (Exception) { }
		}

	}


	public class SendTextAction: ActionInfo
	{
		/// <summary>
		/// Paste = 0 is the method used when none is set.
		/// </summary>
		public enum SendMethod
		{
			Paste = 0,
			KeyEmulation
		};

		private string text = "";

		public string Text
		{
			get { return text; }
			set { text = value; }
		}

		private SendMethod method;

		public SendMethod Method
		{
			get { return method; }
			set { method = value; }
		}

		public SendTextAction():base()
		{
			Type = ActionType.SendText;
		}

		public override ActionInfo Copy()
		{
			SendTextAction action = new SendTextAction();
			action.Text = text;
			action.Method = method;
			return action;
		}

		public override void Save(Dictionary<string, string> values)
		{
			base.Save(values);

			values.Add("Text", text);
			values.Add("Method", method.ToString());
		}

		public override void Load(Dictionary<string, string> values)
		{
			base.Load(values);

			// A missing "Text" also skips the method, and a method name matching neither case
			// leaves the method unchanged.
			try
			{
				text = values["Text"];

				switch (values["Method"].ToLower())
				{
					case "paste":
						{
							method = SendMethod.Paste;
						} break;
					case "keyemulation":
						{
							method = SendMethod.KeyEmulation;
						} break;
				}
			}
			catch (Exception) { }
		}
	}


	/// <summary>
	/// Names the target window by its title text and window class name, both empty by default.
	/// </summary>
	public class SwitchToWindowAction: ActionInfo
	{
		private string text = "";

		public string Text
		{
			get { return text; }
			set { text = value; }
		}

		private string className = "";

		public string Class
		{
			get { return className; }
			set { className = value; }
		}

		public SwitchToWindowAction():base()
		{
			Type = ActionType.SwitchToWindow;
		}

		public override ActionInfo Copy()
		{
			SwitchToWindowAction action = new SwitchToWindowAction();
			action.Class = className;
			action.Text = text;
			return action;
		}

		public override void Save(Dictionary<string, string> values)
		{
			base.Save(values);

			values.Add("Text", text);
			values.Add("Class", className);
		}

		public override void Load(Dictionary<string, string> values)
		{
			base.Load(values);

			// Text is read first, so a missing "Class" keeps the previous class name while the
			// text still loads.
			try
			{
				text = values["Text"];
				className = values["Class"];
			}
			catch (Exception) { }
		}
	}


	public class CloseWindowAction: ActionInfo
	{
		private bool minimize;

		public bool Minimize
		{
			get { return minimize; }
			set { minimize = value; }
		}

		public CloseWindowAction():base()
		{
			Type = ActionType.CloseWindow;
		}

		public override ActionInfo Copy()
		{
			CloseWindowAction action = new CloseWindowAction();
			action.Minimize = minimize;
			return action;
		}

		public override void Save(Dictionary<string, string> values)
		{
			base.Save(values);

			values.Add("Minimize", minimize.ToString());
		}

		public override void Load(Dictionary<string, string> values)
		{
			base.Load(values);

			// A missing or non-boolean "Minimize" leaves the flag unchanged (false by default).
			try
			{
				minimize = bool.Parse(values["Minimize"]);
			}
			catch (Exception) { }
		}

	}

	public class BTToggleAction: ActionInfo
	{
		private bool discoverable;

		public bool Discoverable
		{
			get { return discoverable; }
			set { discoverable = value; }
		}

		public BTToggleAction(): base()
		{
			Type = ActionType.BTToggle;
		}

		public override ActionInfo Copy()
		{
			BTToggleAction action = new BTToggleAction();
			action.Discoverable = discoverable;
			return action;
		}

		public override void Save(Dictionary<string, string> values)
		{
			base.Save(values);

			values.Add("Discoverable", discoverable.ToString());
		}

		public override void Load(Dictionary<string, string> values)
		{
			base.Load(values);

			// A missing or non-boolean "Discoverable" leaves the flag unchanged (false by
			// default).
			try
			{
				discoverable = bool.Parse(values["Discoverable"]);
			}
			catch (Exception) { }
		}

	}

	/// <summary>
	/// Has no settings, so Save and Load are the base versions and only "ActionType" is stored.
	/// </summary>
	public class WIFIToggleAction: ActionInfo
	{
		public WIFIToggleAction():base()
		{
			Type = ActionType.WIFIToggle;
		}

		public override ActionInfo Copy()
		{
			WIFIToggleAction action = new WIFIToggleAction();
			return action;
		}
	}

	public class PowerManagementAction : ActionInfo
	{
		public enum PowerType
		{
			ScreenToggle = 0,
			Suspend,
			Reset
		};

		private PowerType powerActionType;

		public PowerType PowerActionType
		{
			get { return powerActionType; }
			set { powerActionType = value; }
		}

		public PowerManagementAction():base()
		{
			Type = ActionType.PowerManagement;
		}

		public override ActionInfo Copy()
		{
			PowerManagementAction action = new PowerManagementAction();
			action.PowerActionType = powerActionType;
			return action;
		}

		public override void Save(Dictionary<string, string> values)
		{
			base.Save(values);

			values.Add("PowerType", powerActionType.ToString());
		}

		public override void Load(Dictionary<string, string> values)
		{
			base.Load(values);

			try
			{
				// Names are matched without regard to case; an unknown name keeps the current
				// power type, ScreenToggle by default.
				switch (values["PowerType"].ToLower())
				{
					case "screentoggle":
						{
							powerActionType = PowerType.ScreenToggle;
						} break;
					case "suspend":
						{
							powerActionType = PowerType.Suspend;
						} break;
					case "reset":
						{
							powerActionType = PowerType.Reset;
						} break;
				}
			}
			catch (Exception) { }
		}
	}

	public class ScreenRotationAction: ActionInfo
	{
		public enum ScreenRotationType
		{
			Toggle = 0,
			Round
		};

		public enum ScreenRotationAngle
		{
			Angle0 = 0,
			Angle90,
			Angle180,
			Angle270
		}

		private ScreenRotationType rotationType;
		/// <summary>
		/// The angle defaults to 270 degrees, while the rotation type defaults to Toggle.
		/// </summary>
		private ScreenRotationAngle rotationAngle = ScreenRotationAngle.Angle270;

		public ScreenRotationType RotationType
		{
			get { return rotationType; }
			set { rotationType = value; }
		}

		public ScreenRotationAngle RotationAngle
		{
			get { return rotationAngle; }
			set { rotationAngle = value; }
		}

		public ScreenRotationAction():base()
		{
			Type = ActionType.ScreenRotation;
		}

		public override ActionInfo Copy()
		{
			ScreenRotationAction action = new ScreenRotationAction();
			action.RotationType = rotationType;
			action.RotationAngle = rotationAngle;
			return action;
		}

		public override void Save(Dictionary<string, string> values)
		{
			base.Save(values);

			values.Add("RotationType", rotationType.ToString());

			// The angle is stored as degrees rather than as a member name; for example, Angle90 is
			// written as "90", and a value outside the four members is written as an empty string.
			string dir = "";
			switch (rotationAngle)
			{
				case ScreenRotationAngle.Angle0: dir = "0"; break;
				case ScreenRotationAngle.Angle90: dir = "90"; break;
				case ScreenRotationAngle.Angle180: dir = "180"; break;
				case ScreenRotationAngle.Angle270: dir = "270"; break;
			}
			values.Add("RotationAngle", dir);
		}

		public override void Load(Dictionary<string, string> values)
		{
			base.Load(values);

			try
			{
				switch (values["RotationType"].ToLower())
				{
					case "toggle":
						{
							rotationType = ScreenRotationType.Toggle;
						} break;
					case "round":
						{
							rotationType = ScreenRotationType.Round;
						} break;
				}

				// Reached only if "RotationType" was present; the degree strings map back to the
				// members, and any other text keeps the current angle.
				switch (values["RotationAngle"].ToLower())
				{
					case "0":
						{
							rotationAngle = ScreenRotationAngle.Angle0;
						} break;
					case "90":
						{
							rotationAngle = ScreenRotationAngle.Angle90;
						} break;
					case "180":
						{
							rotationAngle = ScreenRotationAngle.Angle180;
						} break;
					case "270":
						{
							rotationAngle = ScreenRotationAngle.Angle270;
						} break;

				}

			}
			catch (Exception) { }
		}
	}


	/// <summary>
	/// Has no settings, so only "ActionType" is stored.
	/// </summary>
	public class TerminateDataConnectionAction : ActionInfo
	{
		public TerminateDataConnectionAction(): base()
		{
			Type = ActionType.TerminateDataConnection;
		}

		public override ActionInfo Copy()
		{
			TerminateDataConnectionAction action = new TerminateDataConnectionAction();
			return action;
		}
	}


	public class DefaultKeyBehaviourAction : ActionInfo
	{
		private int keyCode = -1;
		public int KeyCode
		{
			get { return keyCode; }
			set { keyCode = value; }
		}

		private bool extendedEmulation;
		public bool ExtendedEmulation
		{
			get { return extendedEmulation; }
			set { extendedEmulation = value; }
		}


		public DefaultKeyBehaviourAction() : base()
		{
			Type = ActionType.DefaultKeyAction;
		}

		public override ActionInfo Copy()
		{
			DefaultKeyBehaviourAction action = new DefaultKeyBehaviourAction();
			action.KeyCode = keyCode;
			action.ExtendedEmulation = extendedEmulation;
			return action;
		}

		public override void Save(Dictionary<string, string> values)
		{
			base.Save(values);

			values.Add("KeyCode", keyCode.ToString());
			values.Add("ExtendedEmulation", extendedEmulation.ToString());
		}

		/// <summary>
		/// Each field is parsed in its own try block, so a bad "KeyCode" does not stop
		/// "ExtendedEmulation" from loading; the base Load reads nothing, so calling it last
		/// changes no result.
		/// </summary>
		public override void Load(Dictionary<string, string> values)
		{
			try
			{
				keyCode = int.Parse(values["KeyCode"]);
			}
			catch (Exception) { }

			try
			{
				extendedEmulation = bool.Parse(values["ExtendedEmulation"]);
			}
			catch (Exception) { }


			base.Load(values);
		}
	}
}
