/*
 * Connection state for Reconnecting. On entry, a worker publishes the state, shows a Retry/Cancel
 * dialog and blocks until it is answered. It then fires Retry or Cancel according to the button
 * pressed.
 */
using Infra;
using System;
using System.Threading.Tasks;
using Infra.Events;
using Stateless;
using Infra.Dialog;

namespace Server.ConnectionSM.States
{
    public class ReconnectingState : StateBase
    {
        public ReconnectingState(ConnectionData connectionData, StateMachine<IState, Triggers> stateMachine) : base(connectionData, stateMachine)
        {
            CurrentState = DeviceConnectionState.Reconnecting;
        }

        public override async Task OnEntry()
        {
            // Awaited, so OnEntry completes only after the user answered and a trigger was fired.
            await Task.Run(() =>
            {
                base.OnEntry();
                var interactionEvent =
                    new UserInteractionEventArgs("Connection timed out", "Can't connect with the robot.", DialogsUserButton.Retry, DialogsUserButton.Cancel);
                EventManager.UserInteractionAggregator.GetEvent<UserInteractionEvent>().Publish(interactionEvent);
                // There is no timeout: the worker thread waits until the dialog's handler sets
                // ContinueEvent.
                interactionEvent.ContinueEvent.WaitOne();
                if (interactionEvent.Result == DialogsUserButton.Retry)
                {
                    FireTrigger(Triggers.Retry);
                }
                else
                {
                    FireTrigger(Triggers.Cancel);
                }
            });
        }
        public override void OnExit()
        {
            base.OnExit();
        }
    }
}
