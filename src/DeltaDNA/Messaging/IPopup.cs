/*
 * Contract for a popup that is configured through a string-keyed dictionary, then shown and
 * closed. It raises paired before and after events around Prepare and Close, and a before event
 * for Show. Dismiss and Action events carry PopupEventArgs, and OnDismiss and OnAction take those
 * arguments from the caller.
 */
using System;
using System.Collections.Generic;

namespace DeltaDNA.Messaging
{
    public interface IPopup
    {

        event EventHandler BeforePrepare;
        event EventHandler AfterPrepare;

        event EventHandler BeforeShow;

        event EventHandler BeforeClose;
        event EventHandler AfterClose;

        event EventHandler<PopupEventArgs> Dismiss;
        event EventHandler<PopupEventArgs> Action;

        void Prepare(Dictionary<String, System.Object> configuration);

        void Show();

        void Close();

        void OnDismiss(PopupEventArgs eventArgs);

        void OnAction(PopupEventArgs eventArgs);

    }
}
