/*
 * Decodes one raw robot frame into header fields and a payload list. Byte 1 picks the layout: the
 * value 1 selects the long format with a two-byte size, and any other value is itself read as a
 * one-byte size in the short format. The payload length comes from the declared size minus the
 * header length. It is then clamped to the bytes actually present, so a short or truncated array
 * yields a smaller payload instead of failing the copy.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Server.DataStructures
{
    public class RobotIncommingMessage
    {
        #region Constants

        /// <summary>
        /// Long layout: each index is one past the previous. That puts size at 2–3, type at 4, ID
        /// at 5, indication bytes at 6 and 7, and payload from 8. Byte 0 is never read here.
        /// </summary>
        protected const Int32 RobotLongMessageFormatIndex = 1;
        protected const Int32 RobotLongMessageSize1Index = RobotLongMessageFormatIndex + 1;
        protected const Int32 RobotLongMessageSize2Index = RobotLongMessageSize1Index + 1;
        protected const Int32 RobotLongMessageTypeIndex = RobotLongMessageSize2Index + 1;
        protected const Int32 RobotLongMessageIDIndex = RobotLongMessageTypeIndex + 1;
        protected const Int32 RobotLongMessageIndicationID1Index = RobotLongMessageIDIndex + 1;
        protected const Int32 RobotLongMessageIndicationID2Index = RobotLongMessageIndicationID1Index + 1;
        protected const Int32 RobotLongMessageDataIndex = RobotLongMessageIndicationID2Index + 1;

        /// <summary>
        /// Short layout: size shares byte 1 with the long-format flag, and the payload starts at 6.
        /// </summary>
        protected const Int32 RobotMessageSizeIndex = 1;
        protected const Int32 RobotMessageTypeIndex = RobotMessageSizeIndex + 1;
        protected const Int32 RobotMessageIDIndex = RobotMessageTypeIndex + 1;
        protected const Int32 RobotMessageIndicationID1Index = RobotMessageIDIndex + 1;
        protected const Int32 RobotMessageIndicationID2Index = RobotMessageIndicationID1Index + 1;
        protected const Int32 RobotMessageDataIndex = RobotMessageIndicationID2Index + 1;

        #endregion

        #region Properties

        public Int32 Size { get; set; }
        public Int32 Type { get; set; }
        public Int32 MessageID { get; set; }
        public Int32 IndicationByte1 { get; set; }
        public Int32 IndicationByte2 { get; set; }
        /// <summary>
        /// After construction this always equals Data.Count.
        /// </summary>
        public Int32 DataSize { get; set; }
        public List<Byte> Data { get; set; }
        public Boolean IsLongMessageType { get; set; }

        #endregion

        #region Ctor

        /// <summary>
        /// The array must be non-null. It must reach index 7 for the long layout or index 5 for the
        /// short one, or the direct indexing throws.
        /// </summary>
        public RobotIncommingMessage(Byte[] message)
        {
            Size = 0;
            Type = 0;
            MessageID = 0;
            IndicationByte1 = 0;
            IndicationByte2 = 0;
            DataSize = 0;
            Data = new List<Byte>();
            IsLongMessageType = false;

            if (message[RobotLongMessageFormatIndex] == 1)
            {
                IsLongMessageType = true;
                Size = GlobalFunctions.Convert_byte_array_to_ushort_value(message, RobotLongMessageSize1Index);
                Type = message[RobotLongMessageTypeIndex];
                MessageID = message[RobotLongMessageIDIndex];
                IndicationByte1 = message[RobotLongMessageIndicationID1Index];
                IndicationByte2 = message[RobotLongMessageIndicationID2Index];
                // The declared size includes the 8 header bytes (0–7). A size below 8 gives a
                // negative request, which clamps to an empty payload.
                DataSize = GetAvailableDataSize(message, RobotLongMessageDataIndex, Size - 8);
                Byte[] data = new Byte[DataSize];
                Buffer.BlockCopy(message, RobotLongMessageDataIndex, data, 0, DataSize);
                Data = data.ToList();
            }
            else
            {
                IsLongMessageType = false;
                Size = message[RobotMessageSizeIndex];
                Type = message[RobotMessageTypeIndex];
                MessageID = message[RobotMessageIDIndex];
                IndicationByte1 = message[RobotMessageIndicationID1Index];
                IndicationByte2 = message[RobotMessageIndicationID2Index];
                // Example: a 10-byte array with size byte 12 requests 12 - 6 = 6 bytes. Only 10 -
                // 6 = 4 follow index 6, so DataSize is 4.
                DataSize = GetAvailableDataSize(message, RobotMessageDataIndex, Size - 6);
                Byte[] data = new Byte[DataSize];
                Buffer.BlockCopy(message, RobotMessageDataIndex, data, 0, DataSize);
                Data = data.ToList();
            }
        }

        /// <summary>
        /// Takes the smaller of the requested length and the bytes after dataIndex, floored at 0.
        /// This keeps BlockCopy within both arrays.
        /// </summary>
        private static Int32 GetAvailableDataSize(Byte[] message, Int32 dataIndex, Int32 declaredSize)
        {
            Int32 available = Math.Max(0, message.Length - dataIndex);
            return Math.Max(0, Math.Min(declaredSize, available));
        }
        #endregion
    }
}
