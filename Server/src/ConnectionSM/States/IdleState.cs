/*
 * Connection state for Idle: entry and exit only run the base behaviour, and SetStateMachine lets
 * the machine be attached after construction.
 */
using Stateless;
using System.Threading.Tasks;
using Infra;

namespace Server.ConnectionSM.States
{
    public class IdleState : StateBase
    {
        public void SetStateMachine(StateMachine<IState, Triggers> stateMachine)
        {
            _stateMachine = stateMachine;
        }

        public IdleState(ConnectionData connectionData, StateMachine<IState, Triggers> stateMachine) : base(connectionData, stateMachine)
        {
            CurrentState = DeviceConnectionState.Idle;
        }

        public override async Task OnEntry()
        {
            base.OnEntry();
        }

        public override void OnExit()
        {
            base.OnExit();
        }
    }
}
