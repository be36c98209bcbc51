/*
 * Pushes a mower's user settings to the robot as a series of set_settings packets, one per
 * setting, and sets a Success flag on each setting. UserSettingsSet runs the steps in a fixed
 * order. Between steps it pauses, reports progress through an optional callback and checks for
 * cancellation. Each SetSettings method builds a byte list whose first byte selects the setting,
 * sends it, and then reads the shared RobotResponse.SetUserSettings slot. Most of these methods
 * then set Success from the value found in that slot. Because every setter uses that one slot and
 * one event, UserSettingsSet awaits them one after another and never runs two at once.
 */
namespace Server
{
    using Infra.General_Classes;
    using Infra.RobotObjects;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;

    public partial class RkAPI : RobotAPI
    {
        /// <summary>
        /// Sends every user setting to the mower in a fixed order, one set_settings packet per
        /// setting, and marks each setting's Success flag. The same object is returned so the
        /// caller can see which settings were confirmed. Cancellation and any exception end the
        /// sequence and are logged; settings not reached report Success = false.
        /// </summary>
        public override async Task<UserSettingsBase> UserSettingsSet(UserSettingsBase baseUserSettings, CancellationToken cancellationToken, Action<string> ProcessUpdateHandler = null, int delay = 0, bool wait_for_ack = false, int max_waiting_time = 500)
        {
            // A null argument casts to null and is handled just below. A non-null object of
            // another type makes this cast throw InvalidCastException, and because that happens
            // outside the try block it reaches the caller.
            RKUserSettings userSettings = (RKUserSettings)baseUserSettings;

            // With nothing to send, a fresh RKUserSettings goes back and no packet reaches the
            // robot.
            if (userSettings == null)
                return new RKUserSettings();

            // Flags are cleared before any packet goes out, so a result from an earlier run cannot
            // survive into this one.
            userSettings.ClearSuccess();

            try
            {
                // Every setter waits this many milliseconds after sending before it reads the
                // reply slot, so this value sets how long each step gives the robot to answer.
                int waitDelay = API_MSG_TYPE_RK_TELEMETRY_MOWING_DECK_HEIGHT;

                // A delay of 0 completes at once. A negative value other than -1 makes Task.Delay
                // throw; the catch below logs it and the run ends before any setting is sent.
                await Task.Delay(delay);

                if (ProcessUpdateHandler != null)
                    ProcessUpdateHandler("Set Settings Language");

                // Language is the only setting retried here. The loop makes up to five attempts
                // and stops at the first one that leaves Language.Success true. If all five fail,
                // the loop falls through and the sequence continues.
                for (int i = 0; i < 5; i++)
                {
                    await SetSettingsLanguage(userSettings, waitDelay, wait_for_ack, max_waiting_time);

                    await Task.Delay(delay);

                    // The OperationCanceledException thrown here is caught by the general catch
                    // below. The caller therefore gets the partly updated object back instead of
                    // an exception.
                    cancellationToken.ThrowIfCancellationRequested();

                    if (userSettings.Language.Success)
                    {
                        break;
                    }
                }

                if (ProcessUpdateHandler != null)
                    ProcessUpdateHandler("Set Settings Time Format");
                await SetSettingsTimeFormat(userSettings, waitDelay, wait_for_ack, max_waiting_time);

                await Task.Delay(delay);

                cancellationToken.ThrowIfCancellationRequested();

                if (ProcessUpdateHandler != null)
                    ProcessUpdateHandler("Set Settings Imperial/Metric Units");
                // An exception thrown inside any setter, such as an index past the end of a zone
                // list, also lands in the catch below and skips every later setting.
                await SetSettingsImperialUnits(userSettings, waitDelay, wait_for_ack, max_waiting_time);

                await Task.Delay(delay);

                cancellationToken.ThrowIfCancellationRequested();

                if (ProcessUpdateHandler != null)
                    ProcessUpdateHandler("Set Settings Separated Zone");
                await SetSettingsSeparatedZoneOnOff(userSettings, waitDelay, wait_for_ack, max_waiting_time);

                await Task.Delay(delay);

                cancellationToken.ThrowIfCancellationRequested();

                if (ProcessUpdateHandler != null)
                    ProcessUpdateHandler("Set Settings Child Lock");
                await SetSettingsChildLockOnOff(userSettings, waitDelay, wait_for_ack, max_waiting_time);

                await Task.Delay(delay);

                cancellationToken.ThrowIfCancellationRequested();

                if (ProcessUpdateHandler != null)
                    ProcessUpdateHandler("Set Settings Anti Theft");
                await SetSettingsAntiTheft(userSettings, waitDelay, wait_for_ack, max_waiting_time);

                await Task.Delay(delay);

                cancellationToken.ThrowIfCancellationRequested();

                if (ProcessUpdateHandler != null)
                    ProcessUpdateHandler("Set Settings Signal Type");
                await SetSettingsSignalType(userSettings, waitDelay, wait_for_ack, max_waiting_time);

                await Task.Delay(delay);

                cancellationToken.ThrowIfCancellationRequested();

                if (ProcessUpdateHandler != null)
                    ProcessUpdateHandler("Set Settings Turn Settings");
                await SetSettingsTurnSettings(userSettings, waitDelay, wait_for_ack, max_waiting_time);

                await Task.Delay(delay);

                cancellationToken.ThrowIfCancellationRequested();

                if (ProcessUpdateHandler != null)
                    ProcessUpdateHandler("Set Settings Islands");
                await SetSettingsIslands(userSettings, waitDelay, wait_for_ack, max_waiting_time);

                await Task.Delay(delay);

                cancellationToken.ThrowIfCancellationRequested();

                if (ProcessUpdateHandler != null)
                    ProcessUpdateHandler("Set Settings Near Wire Follow");
                await SetSettingsNearWireFollow(userSettings, waitDelay, wait_for_ack, max_waiting_time);

                await Task.Delay(delay);

                cancellationToken.ThrowIfCancellationRequested();

                if (ProcessUpdateHandler != null)
                    ProcessUpdateHandler("Set Settings Edge Mow");
                await SetSettingsEdgeMowOnOff(userSettings, waitDelay, wait_for_ack, max_waiting_time);

                await Task.Delay(delay);

                cancellationToken.ThrowIfCancellationRequested();

                if (ProcessUpdateHandler != null)
                    ProcessUpdateHandler("Set Settings Skip Zone");
                await SetSettingsSkipZone(userSettings, waitDelay, wait_for_ack, max_waiting_time);

                await Task.Delay(delay);

                cancellationToken.ThrowIfCancellationRequested();

                if (ProcessUpdateHandler != null)
                    ProcessUpdateHandler("Set Settings Audio");
                await SetSettingsAudioOnOff(userSettings, waitDelay, wait_for_ack, max_waiting_time);

                await Task.Delay(delay);

                cancellationToken.ThrowIfCancellationRequested();

                if (ProcessUpdateHandler != null)
                    ProcessUpdateHandler("Set Settings Main Zone");
                await SetSettingsMainZone(userSettings, waitDelay, wait_for_ack, max_waiting_time);

                await Task.Delay(delay);

                cancellationToken.ThrowIfCancellationRequested();

                if (ProcessUpdateHandler != null)
                    ProcessUpdateHandler("Set Settings Subzones");
                await SetSettingsSubzones(userSettings, waitDelay, wait_for_ack, max_waiting_time);

                await Task.Delay(delay);

                cancellationToken.ThrowIfCancellationRequested();

                if (ProcessUpdateHandler != null)
                    ProcessUpdateHandler("Set Settings Scheduler");
                // Scheduler is the last step and no cancellation check follows it, so once it
                // starts the method runs on to the return.
                await SetSettingsScheduler(userSettings, waitDelay, wait_for_ack, max_waiting_time);
            }
            catch (Exception e)
            {
                // Only the message is logged and nothing is rethrown. Failure therefore reaches
                // the caller only through the Success flags left on the returned object.
                Logger.Log.Error("Set user settings failed " + e.Message);
            }

            return userSettings;
        }

        /// <summary>
        /// Encodes the weekly schedule as a 22-byte payload led by selector 16. The payload holds
        /// the on/off byte and a day bitmap. For each of two time slots it holds an enable byte
        /// followed by the start and end times, each as a two-byte count of minutes. It ends with
        /// the minute fields of slot 2 and seven zone intensity bytes. The slot lists need at least
        /// two entries and the intensity list at least seven, or indexing throws.
        /// </summary>
        public async Task SetSettingsScheduler(RKUserSettings userSettings, int waitDelay, bool wait_for_ack = false, int max_waiting_time = 500)
        {
            // Marking the slot -1 before sending means a reply left over from the previous setting
            // cannot be read as this one's success.
            RobotResponse.SetUserSettings.Values[0].Value = -1;

            // Bit n is set for each day whose State is false, with n taken from BitState.Index.
            // For example, days 1 and 3 off give 2 + 8 = 10. Any bit above 7 is dropped by the
            // byte cast when the bitmap is added below.
            int activebitmap = 0;
            foreach (BitState bitState in userSettings.Scheduler.ActiveDays.FindAll(a => (a.State == false)))
                activebitmap += (1 << bitState.Index);

            // Time of day becomes whole minutes since midnight, at most 1439, with fractions
            // dropped by the ushort cast. GetBytes gives host byte order, so reversing it puts the
            // high byte first on a little-endian host. For example, 08:30 is 510 = 0x01FE and is
            // sent as 0x01, 0xFE.
            byte[] timeSlotsFrom1Min = Enumerable.Reverse(BitConverter.GetBytes((ushort)userSettings.Scheduler.TimeSlotsFrom[0].TimeOfDay.TotalMinutes)).ToArray();
            byte[] timeSlotsTo1Min = Enumerable.Reverse(BitConverter.GetBytes((ushort)userSettings.Scheduler.TimeSlotsTo[0].TimeOfDay.TotalMinutes)).ToArray();
            byte[] timeSlotsFrom2Min = Enumerable.Reverse(BitConverter.GetBytes((ushort)userSettings.Scheduler.TimeSlotsFrom[1].TimeOfDay.TotalMinutes)).ToArray();
            byte[] timeSlotsTo2Min = Enumerable.Reverse(BitConverter.GetBytes((ushort)userSettings.Scheduler.TimeSlotsTo[1].TimeOfDay.TotalMinutes)).ToArray();
            // GetHashCode of a bool is 1 for true and 0 for false. For an int or an int-backed
            // enum it is the value itself, and the byte cast keeps its low byte.
            List<byte> parameters = new List<byte>() { 16, (byte)userSettings.Scheduler.OnOff.GetHashCode(), (byte)activebitmap,
                (byte)userSettings.Scheduler.TimeSlotEnable[0].GetHashCode() };
            parameters.AddRange(timeSlotsFrom1Min);
            parameters.AddRange(timeSlotsTo1Min);
            // Slot 2 mirrors slot 1: its enable byte, then its start and end minutes in the same
            // two-byte order.
            parameters.Add((byte)userSettings.Scheduler.TimeSlotEnable[1].GetHashCode());
            parameters.AddRange(timeSlotsFrom2Min);
            parameters.AddRange(timeSlotsTo2Min);
            // The minute-of-hour of slot 2's start and end times is then added again as single
            // bytes. For example, 18:45 adds 45.
            parameters.Add((byte)userSettings.Scheduler.TimeSlotsFrom[1].Minute);
            parameters.Add((byte)userSettings.Scheduler.TimeSlotsTo[1].Minute);

            // One intensity byte per zone follows, for indexes 0 to 6 in order.
            parameters.Add((byte)userSettings.Scheduler.ZonesIntensity[0].GetHashCode());
            parameters.Add((byte)userSettings.Scheduler.ZonesIntensity[1].GetHashCode());
            parameters.Add((byte)userSettings.Scheduler.ZonesIntensity[2].GetHashCode());
            parameters.Add((byte)userSettings.Scheduler.ZonesIntensity[3].GetHashCode());
            parameters.Add((byte)userSettings.Scheduler.ZonesIntensity[4].GetHashCode());
            parameters.Add((byte)userSettings.Scheduler.ZonesIntensity[5].GetHashCode());
            parameters.Add((byte)userSettings.Scheduler.ZonesIntensity[6].GetHashCode());
            // The packet goes out under the set_settings message id. Every setter here passes the
            // same remaining arguments and differs only in the parameter list.
            RobotPacketSend(RobotPreparePacketToSend(ApiMessageId.set_settings.GetHashCode(), null, null, parameters, 0, 0, API_MSG_TYPE_RK_TELEMETRY_DRIVE_LEFT_SPEED), 5);

            // When an ack is wanted, the event is reset and this thread blocks for up to
            // max_waiting_time milliseconds. A timeout clears Success, but the check after the
            // delay assigns the flag again from the slot either way.
            if (wait_for_ack)
            {
                RobotResponse.SetUserSettings.AutoResetEvent.Reset();

                if (!RobotResponse.SetUserSettings.AutoResetEvent.WaitOne(max_waiting_time))
                    userSettings.Scheduler.Success = false;
            }

            // The slot is read only after this pause. If the robot replies later than waitDelay,
            // the slot still holds -1 and the setting is reported as failed.
            await Task.Delay(waitDelay);

            // Only a slot value of exactly 1 counts as success; -1 (no reply) and any other code
            // both give false.
            if (RobotResponse.SetUserSettings.Values[0].Value == 1)
                userSettings.Scheduler.Success = true;
            else
                userSettings.Scheduler.Success = false;
        }

        /// <summary>
        /// Sends selector 15 and then, for each of four subzones, its area byte followed by its
        /// entry-point distance. The distance bytes are in reversed GetBytes order, which is
        /// big-endian on a little-endian host, and their count follows the distance's declared
        /// type.
        /// </summary>
        public async Task SetSettingsSubzones(RKUserSettings userSettings, int waitDelay, bool wait_for_ack = false, int max_waiting_time = 500)
        {
            // Resetting the slot here ties the result check below to the reply for this packet
            // alone.
            RobotResponse.SetUserSettings.Values[0].Value = -1;

            byte[] zone1Entry = Enumerable.Reverse(BitConverter.GetBytes(userSettings.SubzonesArea.ZonesEntryPointDistance[0])).ToArray();
            byte[] zone2Entry = Enumerable.Reverse(BitConverter.GetBytes(userSettings.SubzonesArea.ZonesEntryPointDistance[1])).ToArray();
            byte[] zone3Entry = Enumerable.Reverse(BitConverter.GetBytes(userSettings.SubzonesArea.ZonesEntryPointDistance[2])).ToArray();
            byte[] zone4Entry = Enumerable.Reverse(BitConverter.GetBytes(userSettings.SubzonesArea.ZonesEntryPointDistance[3])).ToArray();
            // Each zone contributes its area byte and then its distance bytes, so all four entry
            // lists must hold at least four items.
            List<byte> parameters = new List<byte>() { 15 };
            parameters.Add((byte)userSettings.SubzonesArea.ZonesArea[0].GetHashCode());
            parameters.AddRange(zone1Entry);
            parameters.Add((byte)userSettings.SubzonesArea.ZonesArea[1].GetHashCode());
            parameters.AddRange(zone2Entry);
            parameters.Add((byte)userSettings.SubzonesArea.ZonesArea[2].GetHashCode());
            parameters.AddRange(zone3Entry);
            parameters.Add((byte)userSettings.SubzonesArea.ZonesArea[3].GetHashCode());
            parameters.AddRange(zone4Entry);
            RobotPacketSend(RobotPreparePacketToSend(ApiMessageId.set_settings.GetHashCode(), null, null, parameters, 0, 0, API_MSG_TYPE_RK_TELEMETRY_DRIVE_LEFT_SPEED), 5);

            if (wait_for_ack)
            {
                RobotResponse.SetUserSettings.AutoResetEvent.Reset();

                if (!RobotResponse.SetUserSettings.AutoResetEvent.WaitOne(max_waiting_time))
                    userSettings.SubzonesArea.Success = false;
            }

            await Task.Delay(waitDelay);

            if (RobotResponse.SetUserSettings.Values[0].Value == 1)
                userSettings.SubzonesArea.Success = true;
            else
                userSettings.SubzonesArea.Success = false;
        }

        /// <summary>
        /// Sends a two-byte payload: selector 14 and the low byte of the main zone area's hash
        /// code. For an int area that byte is simply the area value modulo 256.
        /// </summary>
        public async Task SetSettingsMainZone(RKUserSettings userSettings, int waitDelay, bool wait_for_ack = false, int max_waiting_time = 500)
        {
            RobotResponse.SetUserSettings.Values[0].Value = -1;

            List<byte> parameters = new List<byte>() { 14, (byte)userSettings.MainZoneArea.Area.GetHashCode() };
            RobotPacketSend(RobotPreparePacketToSend(ApiMessageId.set_settings.GetHashCode(), null, null, parameters, 0, 0, API_MSG_TYPE_RK_TELEMETRY_DRIVE_LEFT_SPEED), 5);

            if (wait_for_ack)
            {
                RobotResponse.SetUserSettings.AutoResetEvent.Reset();

                if (!RobotResponse.SetUserSettings.AutoResetEvent.WaitOne(max_waiting_time))
                    userSettings.MainZoneArea.Success = false;
            }


            // The delay runs whether or not an ack was awaited, so with wait_for_ack set a step
            // can take up to max_waiting_time plus waitDelay milliseconds.
            await Task.Delay(waitDelay);

            if (RobotResponse.SetUserSettings.Values[0].Value == 1)
                userSettings.MainZoneArea.Success = true;
            else
                userSettings.MainZoneArea.Success = false;
        }

        /// <summary>
        /// Sends selector 13 and the audio on/off state, which is 1 or 0 when OnOff is a bool.
        /// </summary>
        public async Task SetSettingsAudioOnOff(RKUserSettings userSettings, int waitDelay, bool wait_for_ack = false, int max_waiting_time = 500)
        {
            RobotResponse.SetUserSettings.Values[0].Value = -1;

            List<byte> parameters = new List<byte>() { 13, (byte)userSettings.AudioOnOff.OnOff.GetHashCode() };
            RobotPacketSend(RobotPreparePacketToSend(ApiMessageId.set_settings.GetHashCode(), null, null, parameters, 0, 0, API_MSG_TYPE_RK_TELEMETRY_DRIVE_LEFT_SPEED), 5);

            if (wait_for_ack)
            {
                RobotResponse.SetUserSettings.AutoResetEvent.Reset();

                if (!RobotResponse.SetUserSettings.AutoResetEvent.WaitOne(max_waiting_time))
                    userSettings.AudioOnOff.Success = false;
            }

            await Task.Delay(waitDelay);

            if (RobotResponse.SetUserSettings.Values[0].Value == 1)
                userSettings.AudioOnOff.Success = true;
            else
                userSettings.AudioOnOff.Success = false;
        }

        /// <summary>
        /// Uses BIT_OUTGOING_BIT_FAIL_STAGE_INDEX as the selector byte and then one enable byte per
        /// zone for indexes 0 to 6. If EnableZones has fewer than seven entries, building the list
        /// throws before anything is sent.
        /// </summary>
        public async Task SetSettingsSkipZone(RKUserSettings userSettings, int waitDelay, bool wait_for_ack = false, int max_waiting_time = 500)
        {
            RobotResponse.SetUserSettings.Values[0].Value = -1;

            List<byte> parameters = new List<byte>() {BIT_OUTGOING_BIT_FAIL_STAGE_INDEX,
                (byte)userSettings.SkipZone.EnableZones[0].GetHashCode(), (byte)userSettings.SkipZone.EnableZones[1].GetHashCode(),
                (byte)userSettings.SkipZone.EnableZones[2].GetHashCode(), (byte)userSettings.SkipZone.EnableZones[3].GetHashCode(),
                (byte)userSettings.SkipZone.EnableZones[4].GetHashCode(), (byte)userSettings.SkipZone.EnableZones[5].GetHashCode(),
                (byte)userSettings.SkipZone.EnableZones[6].GetHashCode()
            };

            RobotPacketSend(RobotPreparePacketToSend(ApiMessageId.set_settings.GetHashCode(), null, null, parameters, 0, 0, API_MSG_TYPE_RK_TELEMETRY_DRIVE_LEFT_SPEED), 5);

            if (wait_for_ack)
            {
                RobotResponse.SetUserSettings.AutoResetEvent.Reset();

                if (!RobotResponse.SetUserSettings.AutoResetEvent.WaitOne(max_waiting_time))
                    userSettings.SkipZone.Success = false;
            }

            await Task.Delay(waitDelay);

            if (RobotResponse.SetUserSettings.Values[0].Value == 1)
                userSettings.SkipZone.Success = true;
            else
                userSettings.SkipZone.Success = false;
        }

        /// <summary>
        /// Sends selector 11 and the edge-mow on/off byte. Success follows the same reply check as
        /// the other setters.
        /// </summary>
        public async Task SetSettingsEdgeMowOnOff(RKUserSettings userSettings, int waitDelay, bool wait_for_ack = false, int max_waiting_time = 500)
        {
            RobotResponse.SetUserSettings.Values[0].Value = -1;

            List<byte> parameters = new List<byte>() { 11, (byte)userSettings.EdgeMowOnOff.OnOff.GetHashCode() };
            RobotPacketSend(RobotPreparePacketToSend(ApiMessageId.set_settings.GetHashCode(), null, null, parameters, 0, 0, API_MSG_TYPE_RK_TELEMETRY_DRIVE_LEFT_SPEED), 5);

            if (wait_for_ack)
            {
                RobotResponse.SetUserSettings.AutoResetEvent.Reset();

                if (!RobotResponse.SetUserSettings.AutoResetEvent.WaitOne(max_waiting_time))
                    userSettings.EdgeMowOnOff.Success = false;
            }

            await Task.Delay(waitDelay);

            if (RobotResponse.SetUserSettings.Values[0].Value == 1)
                userSettings.EdgeMowOnOff.Success = true;
            else
                userSettings.EdgeMowOnOff.Success = false;
        }

        /// <summary>
        /// Sends selector 10 and three groups of five bytes, for 16 bytes in all. The groups are
        /// the enable flags for zones 0 to 4, then each zone's minimum track, then each zone's
        /// maximum track. Track values are cast straight to byte with no range check here.
        /// </summary>
        public async Task SetSettingsNearWireFollow(RKUserSettings userSettings, int waitDelay, bool wait_for_ack = false, int max_waiting_time = 500)
        {
            RobotResponse.SetUserSettings.Values[0].Value = -1;

            List<byte> parameters = new List<byte>() { 10,
                (byte)userSettings.NearWireFollow.EnableZones[0].GetHashCode(), (byte)userSettings.NearWireFollow.EnableZones[1].GetHashCode(), (byte)userSettings.NearWireFollow.EnableZones[2].GetHashCode(),
                (byte)userSettings.NearWireFollow.EnableZones[3].GetHashCode(), (byte)userSettings.NearWireFollow.EnableZones[4].GetHashCode(),
                ((byte)(userSettings.NearWireFollow.ZonesMinTrack[0])),
                ((byte)(userSettings.NearWireFollow.ZonesMinTrack[1])),
                ((byte)(userSettings.NearWireFollow.ZonesMinTrack[2])),
                ((byte)(userSettings.NearWireFollow.ZonesMinTrack[3])),
                ((byte)(userSettings.NearWireFollow.ZonesMinTrack[4])),
                ((byte)(userSettings.NearWireFollow.ZonesMaxTrack[0])),
                ((byte)(userSettings.NearWireFollow.ZonesMaxTrack[1])),
                ((byte)(userSettings.NearWireFollow.ZonesMaxTrack[2])),
                ((byte)(userSettings.NearWireFollow.ZonesMaxTrack[3])),
                ((byte)(userSettings.NearWireFollow.ZonesMaxTrack[4]))
            };
            RobotPacketSend(RobotPreparePacketToSend(ApiMessageId.set_settings.GetHashCode(), null, null, parameters, 0, 0, API_MSG_TYPE_RK_TELEMETRY_DRIVE_LEFT_SPEED), 5);

            if (wait_for_ack)
            {
                RobotResponse.SetUserSettings.AutoResetEvent.Reset();

                if (!RobotResponse.SetUserSettings.AutoResetEvent.WaitOne(max_waiting_time))
                    userSettings.NearWireFollow.Success = false;
            }

            await Task.Delay(waitDelay);

            if (RobotResponse.SetUserSettings.Values[0].Value == 1)
                userSettings.NearWireFollow.Success = true;
            else
                userSettings.NearWireFollow.Success = false;
        }

        /// <summary>
        /// Sends selector 9 and enable bytes for five zones, indexes 0 to 4. This is fewer zones
        /// than the seven used by the skip-zone and turn setters.
        /// </summary>
        public async Task SetSettingsIslands(RKUserSettings userSettings, int waitDelay, bool wait_for_ack = false, int max_waiting_time = 500)
        {
            RobotResponse.SetUserSettings.Values[0].Value = -1;

            List<byte> parameters = new List<byte>() { 9,
                (byte)userSettings.Islands.EnableZones[0].GetHashCode(), (byte)userSettings.Islands.EnableZones[1].GetHashCode(), (byte)userSettings.Islands.EnableZones[2].GetHashCode(),
                (byte)userSettings.Islands.EnableZones[3].GetHashCode(), (byte)userSettings.Islands.EnableZones[4].GetHashCode()
            };

            RobotPacketSend(RobotPreparePacketToSend(ApiMessageId.set_settings.GetHashCode(), null, null, parameters, 0, 0, API_MSG_TYPE_RK_TELEMETRY_DRIVE_LEFT_SPEED), 5);

            if (wait_for_ack)
            {
                RobotResponse.SetUserSettings.AutoResetEvent.Reset();

                if (!RobotResponse.SetUserSettings.AutoResetEvent.WaitOne(max_waiting_time))
                    userSettings.Islands.Success = false;
            }

            await Task.Delay(waitDelay);

            if (RobotResponse.SetUserSettings.Values[0].Value == 1)
                userSettings.Islands.Success = true;
            else
                userSettings.Islands.Success = false;
        }

        /// <summary>
        /// Sends selector 8 and seven per-zone enable bytes, indexes 0 to 6. Every one must exist
        /// in EnableZones.
        /// </summary>
        public async Task SetSettingsTurnSettings(RKUserSettings userSettings, int waitDelay, bool wait_for_ack = false, int max_waiting_time = 500)
        {
            RobotResponse.SetUserSettings.Values[0].Value = -1;

            List<byte> parameters = new List<byte>() { 8,
                (byte)userSettings.TurnSettings.EnableZones[0].GetHashCode(), (byte)userSettings.TurnSettings.EnableZones[1].GetHashCode(), (byte)userSettings.TurnSettings.EnableZones[2].GetHashCode(),
                (byte)userSettings.TurnSettings.EnableZones[3].GetHashCode(), (byte)userSettings.TurnSettings.EnableZones[4].GetHashCode(), (byte)userSettings.TurnSettings.EnableZones[5].GetHashCode(),
                (byte)userSettings.TurnSettings.EnableZones[6].GetHashCode()
            };

            RobotPacketSend(RobotPreparePacketToSend(ApiMessageId.set_settings.GetHashCode(), null, null, parameters, 0, 0, API_MSG_TYPE_RK_TELEMETRY_DRIVE_LEFT_SPEED), 5);

            if (wait_for_ack)
            {
                RobotResponse.SetUserSettings.AutoResetEvent.Reset();

                if (!RobotResponse.SetUserSettings.AutoResetEvent.WaitOne(max_waiting_time))
                    userSettings.TurnSettings.Success = false;
            }

            await Task.Delay(waitDelay);

            if (RobotResponse.SetUserSettings.Values[0].Value == 1)
                userSettings.TurnSettings.Success = true;
            else
                userSettings.TurnSettings.Success = false;
        }

        /// <summary>
        /// Sends selector 7 and the low byte of the signal type's hash code. That byte is the value
        /// itself for an int-backed enum below 256.
        /// </summary>
        public async Task SetSettingsSignalType(RKUserSettings userSettings, int waitDelay, bool wait_for_ack = false, int max_waiting_time = 500)
        {
            RobotResponse.SetUserSettings.Values[0].Value = -1;

            List<byte> parameters = new List<byte>() { 7 };
            parameters.Add((byte)userSettings.SignalType.SignalType.GetHashCode());
            RobotPacketSend(RobotPreparePacketToSend(ApiMessageId.set_settings.GetHashCode(), null, null, parameters, 0, 0, API_MSG_TYPE_RK_TELEMETRY_DRIVE_LEFT_SPEED), 5);

            if (wait_for_ack)
            {
                RobotResponse.SetUserSettings.AutoResetEvent.Reset();

                if (!RobotResponse.SetUserSettings.AutoResetEvent.WaitOne(max_waiting_time))
                    userSettings.SignalType.Success = false;
            }

            await Task.Delay(waitDelay);

            if (RobotResponse.SetUserSettings.Values[0].Value == 1)
                userSettings.SignalType.Success = true;
            else
                userSettings.SignalType.Success = false;
        }

        /// <summary>
        /// Sends selector 6, the on/off byte and the password as two bytes, high byte first on a
        /// little-endian host. The ushort cast keeps the low 16 bits, so a password of 1234
        /// (0x04D2) is sent as 0x04, 0xD2.
        /// </summary>
        public async Task SetSettingsAntiTheft(RKUserSettings userSettings, int waitDelay, bool wait_for_ack = false, int max_waiting_time = 500)
        {
            RobotResponse.SetUserSettings.Values[0].Value = -1;

            byte[] pass = Enumerable.Reverse(BitConverter.GetBytes((ushort)userSettings.AntiTheft.Password)).ToArray();
            List<byte> parameters = new List<byte>() { 6 };
            parameters.Add((byte)userSettings.AntiTheft.OnOff.GetHashCode());
            parameters.AddRange(pass);
            RobotPacketSend(RobotPreparePacketToSend(ApiMessageId.set_settings.GetHashCode(), null, null, parameters, 0, 0, API_MSG_TYPE_RK_TELEMETRY_DRIVE_LEFT_SPEED), 5);

            if (wait_for_ack)
            {
                RobotResponse.SetUserSettings.AutoResetEvent.Reset();

                if (!RobotResponse.SetUserSettings.AutoResetEvent.WaitOne(max_waiting_time))
                    userSettings.AntiTheft.Success = false;
            }

            await Task.Delay(waitDelay);

            if (RobotResponse.SetUserSettings.Values[0].Value == 1)
                userSettings.AntiTheft.Success = true;
            else
                userSettings.AntiTheft.Success = false;
        }

        /// <summary>
        /// Sends selector 5 and the child-lock on/off byte.
        /// </summary>
        public async Task SetSettingsChildLockOnOff(RKUserSettings userSettings, int waitDelay, bool wait_for_ack = false, int max_waiting_time = 500)
        {
            RobotResponse.SetUserSettings.Values[0].Value = -1;

            List<byte> parameters = new List<byte>() { 5 };
            parameters.Add((byte)userSettings.ChildLockOnOff.OnOff.GetHashCode());
            RobotPacketSend(RobotPreparePacketToSend(ApiMessageId.set_settings.GetHashCode(), null, null, parameters, 0, 0, API_MSG_TYPE_RK_TELEMETRY_DRIVE_LEFT_SPEED), 5);

            if (wait_for_ack)
            {
                RobotResponse.SetUserSettings.AutoResetEvent.Reset();

                if (!RobotResponse.SetUserSettings.AutoResetEvent.WaitOne(max_waiting_time))
                    userSettings.ChildLockOnOff.Success = false;
            }

            await Task.Delay(waitDelay);

            if (RobotResponse.SetUserSettings.Values[0].Value == 1)
                userSettings.ChildLockOnOff.Success = true;
            else
                userSettings.ChildLockOnOff.Success = false;
        }

        /// <summary>
        /// Sends selector 4 and one state byte.
        /// </summary>
        public async Task SetSettingsSeparatedZoneOnOff(RKUserSettings userSettings, int waitDelay, bool wait_for_ack = false, int max_waiting_time = 500)
        {
            RobotResponse.SetUserSettings.Values[0].Value = -1;

            // Unlike the other on/off setters, this one sends 29 for true instead of 1; false
            // still sends 0.
            byte onOffValue = (byte)(userSettings.SeparatedZoneOnOff.OnOff ? 29 : 0);

            List<byte> parameters = new List<byte>() { 4 };
            parameters.Add(onOffValue);
            RobotPacketSend(RobotPreparePacketToSend(ApiMessageId.set_settings.GetHashCode(), null, null, parameters, 0, 0, API_MSG_TYPE_RK_TELEMETRY_DRIVE_LEFT_SPEED), 5);

            if (wait_for_ack)
            {
                RobotResponse.SetUserSettings.AutoResetEvent.Reset();

                if (!RobotResponse.SetUserSettings.AutoResetEvent.WaitOne(max_waiting_time))
                    userSettings.SeparatedZoneOnOff.Success = false;
            }

            await Task.Delay(waitDelay);

            if (RobotResponse.SetUserSettings.Values[0].Value == 1)
                userSettings.SeparatedZoneOnOff.Success = true;
            else
                userSettings.SeparatedZoneOnOff.Success = false;
        }

        /// <summary>
        /// Sends selector 3 and the low byte of the units format's hash code, following the same
        /// send, wait and read pattern as the other setters.
        /// </summary>
        public async Task SetSettingsImperialUnits(RKUserSettings userSettings, int waitDelay, bool wait_for_ack = false, int max_waiting_time = 500)
        {
            RobotResponse.SetUserSettings.Values[0].Value = -1;

            List<byte> parameters = new List<byte>() { 3 };
            parameters.Add((byte)userSettings.ImperialUnits.UnitsFormat.GetHashCode());
            RobotPacketSend(RobotPreparePacketToSend(ApiMessageId.set_settings.GetHashCode(), null, null, parameters, 0, 0, API_MSG_TYPE_RK_TELEMETRY_DRIVE_LEFT_SPEED), 5);

            if (wait_for_ack)
            {
                RobotResponse.SetUserSettings.AutoResetEvent.Reset();

                if (!RobotResponse.SetUserSettings.AutoResetEvent.WaitOne(max_waiting_time))
                    userSettings.ImperialUnits.Success = false;
            }

            await Task.Delay(waitDelay);

            if (RobotResponse.SetUserSettings.Values[0].Value == 1)
                userSettings.ImperialUnits.Success = true;
            else
                userSettings.ImperialUnits.Success = false;

            userSettings.ImperialUnits.Success = true;
        }
    }
}
