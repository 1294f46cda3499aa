// Stand-in for Acr.UserDialogs' dialog settings: ActionSheetConfig, ActionSheetOption,
// ConfirmConfig, PromptConfig, PromptResult, InputType and MaskType, as the app fills and reads
// them.
using System;
using System.Collections.Generic;

namespace Acr.UserDialogs
{
    public class ActionSheetOption
    {
        public ActionSheetOption(string text, Action action = null)
        {
            Text = text;
            Action = action;
        }

        public string Text { get; set; }

        public Action Action { get; set; }
    }

    public class ActionSheetConfig
    {
        public string Title { get; set; }

        public string Message { get; set; }

        public bool UseBottomSheet { get; set; }

        public ActionSheetOption Cancel { get; set; }

        public ActionSheetOption Destructive { get; set; }

        public IList<ActionSheetOption> Options { get; set; } = new List<ActionSheetOption>();

        public ActionSheetConfig Add(string text, Action action = null)
        {
            Options.Add(new ActionSheetOption(text, action));
            return this;
        }
    }

    public class ConfirmConfig
    {
        public string Title { get; set; }

        public string Message { get; set; }

        public string OkText { get; set; } = "Ok";

        public string CancelText { get; set; } = "Cancel";
    }

    /// <summary>
    /// Only Name is defined here, so a PromptConfig whose InputType is never set reads Name. The
    /// library's enum also has kinds such as Email, Number and Password.
    /// </summary>
    public enum InputType
    {
        Name
    }

    public class PromptConfig
    {
        public string Title { get; set; }

        public string OkText { get; set; } = "Ok";

        public string CancelText { get; set; } = "Cancel";

        public string Placeholder { get; set; }

        public InputType InputType { get; set; }
    }

    public class PromptResult
    {
        public PromptResult(bool ok, string text)
        {
            Ok = ok;
            Text = text;
        }

        public bool Ok { get; }

        public string Text { get; }
    }

    public enum MaskType
    {
        None
    }
}
