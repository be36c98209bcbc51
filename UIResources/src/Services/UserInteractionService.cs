/*
 * Shows every user interaction in one shared InteractionDialog. Each Open method builds a
 * PopupDialogViewModel holding a message, an input or choice view model, and one button per
 * requested InteractionTypeEnum flag, then passes it to OpenInteraction, which sets it as the
 * content and opens the dialog on the dispatcher. In the message, input and choice dialogs,
 * buttons, Enter/Escape and an optional timeout record a result and set a per-call AutoResetEvent;
 * a blocking call waits on it and returns that result. Workflow and connection questions from the
 * event aggregators are answered on background threads by these blocking calls, which then fill
 * the event args and set ContinueEvent.
 */
using GalaSoft.MvvmLight.Command;
using Infra;
using Infra.Dialog;
using Infra.Events;
using Infra.Interfaces;
using Infra.UserInteractions;
using Server;
using Server.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using UIResources.CustomControls;
using UIResources.ViewModels.PopupDialogViewModels;
using Prism.Events;

namespace UIResources.Services
{
    public class UserInteractionService : IUserInteractionService
    {
        /// <summary>
        /// The single dialog host that every Open method fills, so a new interaction replaces the
        /// content of the previous one.
        /// </summary>
        InteractionDialog _dialog;
        /// <summary>
        /// The view model of the most recently built dialog. CloseInteraction stops its timer, so a
        /// close from any caller also cancels that dialog's pending timeout.
        /// </summary>
        PopupDialogViewModel popupVM;
        /// <summary>
        /// Static, so it is shared by all instances. It holds the message built by the last
        /// OpenMessageDialog or OpenChoiceInteraction. A non-blocking OpenMessageDialog that finds
        /// the dialog open passes its content to SetNewContent on this object instead of opening a
        /// new dialog. The input and progress dialogs set it to null, so content passed that way
        /// while they are open goes nowhere.
        /// </summary>
        static MessageInteraction MsgInteraction;


        /// <summary>
        /// The subscriptions are made here, so the service starts answering as soon as it is built.
        /// </summary>
        public UserInteractionService(InteractionDialog dialog)
        {
            _dialog = dialog;
            // The questions of the connection states and the workflows: each asking thread waits
            // on ContinueEvent, so they are answered on a pool thread.
            Infra.Events.EventManager.UserInteractionAggregator.GetEvent<UserInteractionEvent>().Subscribe(AnswerQuestion, ThreadOption.BackgroundThread);
            Infra.Events.EventManager.WorkflowsAggregator.GetEvent<WorkflowInteractionEvent>().Subscribe(AnswerQuestion, ThreadOption.BackgroundThread);
            // Selections and text inputs follow the same pattern, filling UserSelection or
            // UserInput before they release the asking thread.
            Infra.Events.EventManager.WorkflowsAggregator.GetEvent<WorkflowSelectionEvent>().Subscribe(AnswerSelection, ThreadOption.BackgroundThread);
            Infra.Events.EventManager.WorkflowsAggregator.GetEvent<WorkflowInputEvent>().Subscribe(AnswerInput, ThreadOption.BackgroundThread);
        }

        /// <summary>
        /// The question's buttons as pop-up buttons; the answer is the question's button that the
        /// pressed one stands for (None when none does, e.g. on a timeout).
        /// </summary>
        static InteractionTypeEnum Buttons(WorkflowUpdateEventArgs e) => e.OKButton.ConvertDialogToInteraction() | e.CancelButton.ConvertDialogToInteraction() | e.SkipButton.ConvertDialogToInteraction();

        /// <summary>
        /// Maps the pressed pop-up button back to the first of OK, Cancel and Skip whose converted
        /// value equals it. For example, Cancel pressed with a CancelButton that converts to Cancel
        /// gives CancelButton. The None guard keeps a question whose unused buttons convert to None
        /// from matching a None answer. TimeOut matches nothing, so the result is FirstOrDefault's
        /// default.
        /// </summary>
        static DialogsUserButton Answer(WorkflowUpdateEventArgs e, InteractionTypeEnum pressed) => new[] { e.OKButton, e.CancelButton, e.SkipButton }.FirstOrDefault(b => pressed != InteractionTypeEnum.None && b.ConvertDialogToInteraction() == pressed);

        /// <summary>
        /// Runs on a pool thread, where the blocking wait inside OpenMessageDialog does not hold up
        /// the dispatcher. The header comes only from a UserInteractionEventArgs; workflow
        /// questions get an empty header.
        /// </summary>
        async void AnswerQuestion(WorkflowInteractionEventArgs e)
        {
            e.Result = Answer(e, await OpenMessageDialog(true, new MessageInteraction((e as UserInteractionEventArgs)?.Header ?? "", e.Message), Buttons(e)));
            // Set only after Result is assigned, so the waiting thread reads the answer as soon as
            // it wakes.
            e.ContinueEvent.Set();
        }

        async void AnswerSelection(WorkflowSelectionEventArgs e)
        {
            // A blocking call. SelectedChoice is read after a button or timeout ends it, and is
            // the preselected first item if the user changed nothing.
            var choice = await OpenChoiceInteraction(true, new MessageInteraction("", e.Message), Buttons(e), e.UserSelectionList);
            e.UserSelection = choice.SelectedChoice;
            e.Result = Answer(e, choice.Interaction);
            e.ContinueEvent.Set();
        }

        async void AnswerInput(WorkflowInputEventArgs e)
        {
            // The input dialog always blocks. Input is null when Escape cancels, and it holds the
            // typed text for any clicked button, Cancel included.
            var input = await OpenMessageWithInputDialog(new MessageInteraction("", e.Message), Buttons(e));
            e.UserInput = input.Input;
            e.Result = Answer(e, input.Interaction);
            e.ContinueEvent.Set();
        }
         
        #region IUserInteractionService
        /// <summary>
        /// Reads the dialog's IsOpen on the dispatcher thread, because the dialog is a UI element.
        /// Invoke blocks until the value is read, so the getter returns a settled value on any
        /// thread.
        /// </summary>
        public bool IsOpen
        {
            get
            {
                var result = false;
                Application.Current.Dispatcher.Invoke(() =>
                {
                    result = _dialog.IsOpen;
                });
                return result;
            }
        }
        /// <summary>
        /// The async lambda contains no awaits, so it finishes inside Invoke, and the awaited Task
        /// is already complete. The timer is stopped before the dialog is hidden, so a pending
        /// timeout cannot fire on a closed dialog. The caller name and line come from the
        /// CallerMemberName and CallerLineNumber attributes and are used only in the log.
        /// </summary>
        public async Task CloseInteraction([System.Runtime.CompilerServices.CallerMemberName] string caller = null, [System.Runtime.CompilerServices.CallerLineNumber] int cLine = 0)
        {
            await Application.Current.Dispatcher.Invoke(async () =>
            {
                if (popupVM != null)
                    popupVM.StopTimeOut();

                _dialog.IsOpen = false; 

                Logger.Log?.Info($"the dialog closed by {caller}, line {cLine}");
            });
        }

        /// <summary>
        /// Content is set before IsOpen, so the dialog opens showing the new view model. Whatever
        /// content was there before is simply replaced.
        /// </summary>
        private async Task OpenInteraction(object content, [System.Runtime.CompilerServices.CallerMemberName] string caller = null, [System.Runtime.CompilerServices.CallerLineNumber] int cLine = 0)
        {
            await Application.Current.Dispatcher.Invoke(async () =>
            {
                 _dialog.Content = content;
                _dialog.IsOpen = true; 

                Logger.Log?.Info($"the dialog opened by {caller}, line {cLine}");
            });
        }

        /// <summary>
        /// With block set, the calling thread waits until a button, Enter/Escape or the timeout
        /// sets the event, and the method returns that choice. Without block, the event starts
        /// signaled and the method returns None right after opening; answers then arrive only
        /// through handler and timeOutHandler.
        /// </summary>
        public async Task<InteractionTypeEnum> OpenMessageDialog(bool block, MessageInteraction msgInteraction, InteractionTypeEnum buttons, Action<InteractionTypeEnum> handler = null, Action timeOutHandler = null)
        {
            var result = InteractionTypeEnum.None;

            // Starts signaled when not blocking, so nothing waits on it then. When blocking it
            // starts unset, and the first Set releases the single WaitOne.
            var autolResetEvent = new AutoResetEvent(!block);
            // A TimeOut of -1 becomes null, so the HasValue check below starts no timer. For
            // example, a TimeOut of -1 gives a dialog that stays open until a button is used.
            if (msgInteraction.TimeOut == -1)
                msgInteraction.TimeOut = default;

            // A non-blocking message never replaces an open dialog. Its content goes to the stored
            // message, and None returns at once, with no buttons, timer or handlers attached.
            if (!block && this.IsOpen)
            {
                MsgInteraction?.SetNewContent(msgInteraction);
                return (InteractionTypeEnum.None);
            }

            // Stored in the static field, so a later non-blocking message can reach this dialog
            // while it is open.
            MsgInteraction = new MessageInteraction(msgInteraction);
            popupVM = new PopupDialogViewModel(MsgInteraction.Header, msgInteraction.TimeOut);

            MessageViewModel msg = new MessageViewModel(MsgInteraction);
            popupVM.ContentList.Add(msg);

            // Hidden, yet its KeyPressedCommand answers: Enter gives Ok only when Ok is among the
            // buttons, and Escape gives Cancel only when Cancel is. Every other key returns
            // without effect.
            InputTextViewModel input = new InputTextViewModel() { IsVisible = false };
            popupVM.ContentList.Add(input);

            input.KeyPressedCommand = new RelayCommand<KeyEventArgs>(async (e) =>
             {
                 if (e.Key == Key.Return && (buttons & InteractionTypeEnum.Ok) == (InteractionTypeEnum.Ok))
                 {
                     result = InteractionTypeEnum.Ok;
                 }
                 else if (e.Key == Key.Escape && (buttons & InteractionTypeEnum.Cancel) == (InteractionTypeEnum.Cancel))
                 {
                     result = InteractionTypeEnum.Cancel;
                 }
                 else return;
                 // The timer is stopped before the waiter is released, so a timeout cannot
                 // overwrite the result set by the key. The button handler gets the key's result,
                 // as it would from a click.
                 popupVM.StopTimeOut();
                 autolResetEvent.Set();
                 handler?.Invoke(result);

                 // Only a blocking dialog closes itself on a key; a non-blocking one stays open.
                 if (block)
                     await CloseInteraction();
             }, false);

            // The timeout callback records TimeOut, releases the waiter and calls timeOutHandler.
            // A non-blocking dialog closes itself here, while a blocking one is left open after
            // the TimeOut result is returned.
            if (msgInteraction.TimeOut.HasValue)
            {
                popupVM.TimeOut = msgInteraction.TimeOut;

                popupVM.StartTimeOut(async () =>
                {
                    popupVM.StopTimeOut();
                    result = InteractionTypeEnum.TimeOut;

                    autolResetEvent.Set();
                    timeOutHandler?.Invoke();
                    if (!block)
                        await CloseInteraction();

                });
            }
            else
            {
                popupVM.StopTimeOut();
            }

            // Updates to the stored message are applied on the dispatcher, so the view models are
            // changed on the UI thread. TimeOut is read from the caller's msgInteraction, not from
            // args.
            MsgInteraction.UpdateEvent += (object s, MessegeEventArgs args) =>
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    popupVM.TimeOut = msgInteraction.TimeOut;
                    popupVM.Header = args.Header;
                    msg.Message = args.Message;
                    msg.ImagePath = args.ImagePath;
                });
            };

            // Adds one button per enum value whose bits are all set in buttons, in enum order,
            // skipping None. For example, Ok|Cancel gives an Ok button bound to Enter and a Cancel
            // button bound to Escape; every other value gets Key.None.
            foreach (var button in (InteractionTypeEnum[])Enum.GetValues(typeof(InteractionTypeEnum)))
            {
                if ((button & buttons) == (button) && button != InteractionTypeEnum.None)
                {
                    var key = (button == InteractionTypeEnum.Ok ? Key.Enter : button == InteractionTypeEnum.Cancel ? Key.Escape : Key.None);
                    ButtonMetaDataViewModel btn = new ButtonMetaDataViewModel()
                    {
                        Text = button.ToString(),
                        ButtonType = button,
                        Key = key,
                        ClickCommand = new RelayCommand(async () =>
                        {
                            // Unlike a key press, a click always closes the dialog, even when not
                            // blocking. It also calls handler before result is assigned.
                            popupVM.StopTimeOut();
                            handler?.Invoke(button);
                            result = button;
                            autolResetEvent.Set();
                            await CloseInteraction();

                        }, true)

                    };
                    popupVM.ButtonBoard.Add(btn);

                }

            }

            // The wait begins only after the dialog is shown. WaitOne blocks the calling thread,
            // so a blocking call must come from a thread other than the dispatcher's, as the
            // background event handlers do.
            await OpenInteraction(popupVM);

            if (block)
                autolResetEvent.WaitOne();


            return result;


        }

        /// <summary>
        /// Always blocks. It closes any open dialog first, then returns the pressed button together
        /// with the text: Escape gives Cancel with null text, and a click keeps the typed text.
        /// Because MsgInteraction is cleared, a non-blocking message that arrives while this dialog
        /// is open has nowhere to go.
        /// </summary>
        public async Task<InputInteraction> OpenMessageWithInputDialog(MessageInteraction msgInteraction, InteractionTypeEnum buttons, Action<InputInteraction> inputInteraction = null, string inputRegexFormat = null)
        {
            bool blocking = true;
            var inputResult = new InputInteraction(InteractionTypeEnum.None, null);
            MsgInteraction = null;

            var autolResetEvent = new AutoResetEvent(!blocking);
            // Closing first lets this dialog replace whatever was showing, where a non-blocking
            // message would have been turned away.
            if (IsOpen)
                await CloseInteraction();

            if (msgInteraction.TimeOut == -1)
                msgInteraction.TimeOut = default;

            InputTextViewModel input = new InputTextViewModel();

            popupVM = new PopupDialogViewModel(msgInteraction.Header);

            input = new InputTextViewModel();
            input.WaterMark = msgInteraction.InfoMessage;

            input.RegexFormat = inputRegexFormat;
            input.KeyPressedCommand = new RelayCommand<KeyEventArgs>(async (e) =>
            {
                if (e.Key == Key.Return && (buttons & InteractionTypeEnum.Ok) == (InteractionTypeEnum.Ok))
                {
                    inputResult = new InputInteraction(InteractionTypeEnum.Ok, input.InputText);
                }
                else if (e.Key == Key.Escape && (buttons & InteractionTypeEnum.Cancel) == (InteractionTypeEnum.Cancel))
                {
                    inputResult = new InputInteraction(InteractionTypeEnum.Cancel, null);
                }
                else return;
                // Unlike the key handler in OpenMessageDialog, this one closes the dialog in every
                // case, after calling the callback and releasing the waiter.
                inputInteraction?.Invoke(inputResult);
                autolResetEvent.Set();
                await CloseInteraction();

            }, false);

            // When a pattern is given, every non-empty text that does not match shows a message
            // box and restores the last accepted text. For example, with ^\d*$, typing 12a reverts
            // to 12. Restoring raises PropertyChanged again, and the restored text passes the
            // check. Regex.IsMatch finds a match anywhere, so an unanchored pattern accepts any
            // text that merely contains a match.
            if(inputRegexFormat != null)
            {
                string prevText = null;
                input.PropertyChanged += (s, e) =>
                 {
                     if(e.PropertyName == nameof(input.InputText))
                     {
                         if(!string.IsNullOrEmpty(input.InputText) && !Regex.IsMatch(input.InputText, inputRegexFormat))
                         {
                             MessageBox.Show("Error!, check and try again");
                             input.InputText = prevText;
                         }
                         else
                         {
                             prevText = input.InputText;
                         }
                     }
                 };
            }

            popupVM.Header = msgInteraction.Header;

            MessageViewModel msg = new MessageViewModel(msgInteraction);
            popupVM.ContentList.Add(msg);


            // Subscribed on the caller's instance, since MsgInteraction is null for this dialog.
            msgInteraction.UpdateEvent += (object s, MessegeEventArgs args) =>
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    popupVM.Header = args.Header;
                    msg.Message = args.Message;
                    msg.ImagePath = args.ImagePath;
                });
            };


            popupVM.ContentList.Add(input);

            // Buttons are built as in OpenMessageDialog. A click returns its own value with the
            // current text and calls inputInteraction before releasing the waiter.
            foreach (var item in (InteractionTypeEnum[])Enum.GetValues(typeof(InteractionTypeEnum)))
            {
                if ((item & buttons) == (item) && item != InteractionTypeEnum.None)
                {
                    var key = (item == InteractionTypeEnum.Ok ? Key.Enter : item == InteractionTypeEnum.Cancel ? Key.Escape : Key.None);
                    ButtonMetaDataViewModel btn = new ButtonMetaDataViewModel()
                    {
                        Text = item.ToString(),
                        ButtonType = item,
                        Key = key,
                        ClickCommand = new RelayCommand(async () =>
                        {
                            inputResult = new InputInteraction(item, input.InputText);
                            inputInteraction?.Invoke(inputResult);
                            autolResetEvent.Set();
                            await CloseInteraction();

                        }, true)

                    };
                    popupVM.ButtonBoard.Add(btn);

                }

            }
            await OpenInteraction(popupVM);
            if (blocking)
            {
                autolResetEvent.WaitOne();
            }

            return inputResult;


        }

        /// <summary>
        /// Shows the message with a progress bar fed by progress1's UpdateEvent, after closing any
        /// open dialog. A button click calls progress1.UnregisterAllEvents and then handler, but it
        /// neither sets the event nor closes the dialog, so its answer reaches the caller only
        /// through handler.
        /// </summary>
        public async Task<InteractionTypeEnum> OpenProgressbarDialog(bool block, MessageInteraction msgInteraction, InteractionTypeEnum buttons, ProgressInteraction progress1, Action<InteractionTypeEnum> handler = null)
        {
            if (IsOpen)
                await CloseInteraction();

            var autolResetEvent = new AutoResetEvent(!block);
            var result = InteractionTypeEnum.None;
            MsgInteraction = null;
            if (msgInteraction.TimeOut == -1)
                msgInteraction.TimeOut = default;

            // The dialog is built inside one dispatcher call, and Invoke returns once the async
            // lambda reaches an await that does not complete at once.
            Application.Current.Dispatcher.Invoke(new Action(async () =>
            {
                popupVM = new PopupDialogViewModel(msgInteraction.Header);

                MessageViewModel msg = new MessageViewModel(msgInteraction);
                popupVM.ContentList.Add(msg);

                InputTextViewModel input = new InputTextViewModel() { IsVisible = false };
                popupVM.ContentList.Add(input);

                input.KeyPressedCommand = new RelayCommand<KeyEventArgs>(async (e) =>
                {
                    if (e.Key == Key.Return && (buttons & InteractionTypeEnum.Ok) == (InteractionTypeEnum.Ok))
                    {
                        result = InteractionTypeEnum.Ok;
                    }
                    else if (e.Key == Key.Escape && (buttons & InteractionTypeEnum.Cancel) == (InteractionTypeEnum.Cancel))
                    {
                        result = InteractionTypeEnum.Cancel;
                    }
                    else return;
                    autolResetEvent.Set();

                    if (block)
                        await CloseInteraction();

                }, false);

                msgInteraction.UpdateEvent += (object s, MessegeEventArgs args) =>
                {
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        popupVM.Header = args.Header;
                        msg.Message = args.Message;
                        msg.ImagePath = args.ImagePath;
                    });

                };


                foreach (var button in (InteractionTypeEnum[])Enum.GetValues(typeof(InteractionTypeEnum)))
                {
                    if ((button & buttons) == (button) && button != InteractionTypeEnum.None)
                    {
                        Key key = (button == InteractionTypeEnum.Ok ? Key.Enter : button == InteractionTypeEnum.Cancel ? Key.Escape : Key.None);
                        ButtonMetaDataViewModel btn = new ButtonMetaDataViewModel()
                        {
                            Text = button.ToString(),
                            ButtonType = button,
                            Key = key,
                            ClickCommand = new RelayCommand(() =>
                            {
                                // Progress events are unregistered before handler runs, so handler
                                // receives the button with updates already detached.
                                progress1.UnregisterAllEvents();
                                handler?.Invoke(button);

                            }, true)

                        };
                        popupVM.ButtonBoard.Add(btn);
                    }
                }

                progress1.UpdateEvent += (object sender, ProgressEventArgs args) =>
                {

                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        popupVM.IsProgress = progress1.IsProgress;
                        popupVM.ProgressMin = progress1.Minimum;
                        popupVM.ProgressMax = progress1.Maximum;
                        popupVM.Progress = progress1.Value;
                        // The cast truncates, so Text "Copying" with Value 42.7 shows "Copying
                        // (42%)". The percent sign is added whatever Minimum and Maximum are.
                        popupVM.ProgressText = $"{progress1.Text} ({(int)progress1.Value}%)";


                    });


                };

                await OpenInteraction(popupVM);
                // Releases a blocking caller once the dialog is open, so the method returns
                // whatever result holds at that moment instead of waiting for a button.
                if (block)
                    autolResetEvent.Set();

            }));


            if (block)
            {
                autolResetEvent.WaitOne();
                return result;

            }
            return (InteractionTypeEnum.None);


        }

        /// <summary>
        /// The first choice is preselected; an empty list has none, and the answer goes back with
        /// no choice.
        /// </summary>
        public async Task<ChoiceInteraction> OpenChoiceInteraction(bool block, MessageInteraction msgInteraction, InteractionTypeEnum buttons, List<string> choises)
        {
            var result = InteractionTypeEnum.None;

            // Same scheme as OpenMessageDialog: already signaled when not blocking, and released
            // once by a button or the timeout.
            var autolResetEvent = new AutoResetEvent(!block);

            // Stored in the static field, so a non-blocking OpenMessageDialog arriving while this
            // dialog is open passes its content here.
            MsgInteraction = new MessageInteraction(msgInteraction);
            var cvm = new ChoiceViewModel();
            cvm.Choices.AddRange(choises);
            cvm.SelectedChoice = choises.FirstOrDefault();

            popupVM = new PopupDialogViewModel(MsgInteraction.Header, msgInteraction.TimeOut); ;

            
            MessageViewModel msg = new MessageViewModel(MsgInteraction);
            popupVM.ContentList.Add(msg);

            popupVM.ContentList.Add(cvm);

            if (msgInteraction.TimeOut.HasValue)
            {
                popupVM.TimeOut = msgInteraction.TimeOut;

                // When the timeout fires, TimeOut is recorded and the waiter released; only a
                // non-blocking dialog closes itself.
                popupVM.StartTimeOut(async () =>
                {
                    popupVM.StopTimeOut();
                    result = InteractionTypeEnum.TimeOut;

                    autolResetEvent.Set();
                    if (!block)
                        await CloseInteraction();

                });
            }
            else
            {
                popupVM.StopTimeOut();
            }

            MsgInteraction.UpdateEvent += (object s, MessegeEventArgs args) =>
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    popupVM.TimeOut = msgInteraction.TimeOut;
                    popupVM.Header = args.Header;
                    msg.Message = args.Message;
                    msg.ImagePath = args.ImagePath;
                });
            };


            foreach (var button in (InteractionTypeEnum[])Enum.GetValues(typeof(InteractionTypeEnum)))
            {
                if ((button & buttons) == (button) && button != InteractionTypeEnum.None)
                {
                    var key = (button == InteractionTypeEnum.Ok ? Key.Enter : button == InteractionTypeEnum.Cancel ? Key.Escape : Key.None);
                    ButtonMetaDataViewModel btn = new ButtonMetaDataViewModel()
                    {
                        Text = button.ToString(),
                        ButtonType = button,
                        Key = key,
                        ClickCommand = new RelayCommand(async () =>
                        {
                            // Stopping the timer first keeps a later timeout from overwriting the
                            // clicked button.
                            popupVM.StopTimeOut();
                            result = button;
                            autolResetEvent.Set();
                            await CloseInteraction();

                        }, true)

                    };
                    popupVM.ButtonBoard.Add(btn);

                }

            }
            await OpenInteraction(popupVM);
            if (block) autolResetEvent.WaitOne();

            // SelectedChoice is read after the wait. With block it holds the user's choice;
            // without block it is the preselected item and the result is None unless something has
            // already set it.
            return new ChoiceInteraction(result, cvm.SelectedChoice);

        }
        #endregion


    }


}
