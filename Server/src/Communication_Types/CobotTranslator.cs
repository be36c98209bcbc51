/*
 * Turns Modbus replies and exceptions into text and a cobot operation state. The exception
 * constructor maps the exception code to a message in Info. Analize names a reply by its id,
 * renders its bytes as ASCII and Data, and debounces two-byte coil replies into Idle or InProcess.
 * A state change needs ten consecutive readings of the opposite value. Init marks the status
 * NotResponding so a caller can tell when no reply has been analysed since.
 */
using System.Text;
using Infra;
using static Server.Device_Types.CobotAPI;

namespace Server.Communication_Types
{
    public class CobotTranslator
    {
        public string Info { get; set; }
        /// <summary>
        /// Stored from each reply or exception; nothing in this class reads it back.
        /// </summary>
        private byte Function;
        private CobotMessageType OperationDirection;
        public string ASCII { get; set; }
        public string Data { get; set; }
        public int InProcessCount { get; set; }
        // A new link counts as settled idle, so the first idle reading after connecting reads Idle.
        public int IdleCount { get; set; } = 10;
        /// <summary>
        /// Idle after construction, NotResponding after Init, and otherwise set only by the coil
        /// debounce in Analize.
        /// </summary>
        public CobotOperationState CobotOperationStatus { get; set; }

        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            // The exception constructor leaves ASCII and Data null, and string concatenation
            // renders them as empty text.
            builder.Append("Responce " + Info + " contains " + ASCII + ", bytes = " + Data);
            return builder.ToString();
        }

        /// <summary>
        /// Info gets the prefix plus the code's message. Codes not listed, such as 6, give "Error
        /// 6!".
        /// </summary>
        public CobotTranslator(ushort id, byte unit, byte function, byte exceptionCode)
        {
            CobotOperationStatus = CobotOperationState.Idle;
            Function = function;
            StringBuilder builder = new StringBuilder();
            builder.Append("Modbus says error: ");
            switch (exceptionCode)
            {
                case 1:
                    builder.Append("Illegal function!");
                    break;
                case   2:
                    builder.Append("Illegal data adress!");
                    break;
                case 3:
                    builder.Append("Illegal data value!");
                    break;
                case 4:
                    builder.Append("Slave device failure!");
                    break;
                case 5:
                    builder.Append("Acknoledge!");
                    break;
                case 10:
                    builder.Append("Gateway path unavailbale!");
                    break;
                case 255:
                    builder.Append("Slave timed out!");
                    break;
                case 254:
                    builder.Append("Connection is lost!");
                    break;
                case 253:
                    builder.Append("Not connected!");
                    break;
                default:
                    builder.Append(string.Format("Error {0}!", exceptionCode));
                    break;
            }
            Info = builder.ToString();
        }
                
        /// <summary>
        /// Starts from Idle so that a reply that isn't a coil reply still leaves a defined status.
        /// </summary>
        public CobotTranslator(ushort id, byte unit, byte function, byte[] data)
        {
            CobotOperationStatus = CobotOperationState.Idle;
            Analize(id, unit, function, data);
        }

        public CobotTranslator()
        {
            CobotOperationStatus = CobotOperationState.Idle;
        }

        /// <summary>
        /// Resets status to NotResponding so a caller can tell that no reply arrived yet.
        /// </summary>
        public void Init()
        {
            // The counters are left untouched, so the debounce continues across status queries.
            Info = string.Empty;
            this.ASCII = string.Empty;
            Data = string.Empty;
            CobotOperationStatus = CobotOperationState.NotResponding;
        }

        /// <summary>
        /// Only replies whose id is Read_coils and whose data is exactly 2 bytes change the status.
        /// Other replies update only the text fields.
        /// </summary>
        public void Analize(ushort id, byte unit, byte function, byte[] data)
        {
            Function = function;
            OperationDirection = (CobotMessageType)id;
            Info = System.Enum.GetName(typeof(CobotMessageType), id);
            this.ASCII = TryToFindLetters(data);
            if(data != null && data.Length == 2 && OperationDirection == CobotMessageType.Read_coils)
            {
                // data[0] packs the first eight coils read, so any of them being set counts as
                // "working".
                if(data[0] != 0)
                {
                    // While Idle, each zero reading resets InProcessCount to 0, so InProcess needs
                    // ten nonzero readings in a row. Readings one to nine still report Idle.
                    InProcessCount++;
                    if (InProcessCount < 10) //cobot may hav async error i experienced 3-4 random value 1 
                    {
                        CobotOperationStatus = CobotOperationState.Idle;
                    }
                    else
                    {
                        // Clearing IdleCount means a later zero must repeat ten times in a row,
                        // because every nonzero reading clears it again.
                        IdleCount = 0;
                        CobotOperationStatus = CobotOperationState.InProcess;
                    }
                }
                else
                {
                    // Once InProcess, a zero reading still reports InProcess until IdleCount
                    // reaches 10. Example: the tenth consecutive zero switches to Idle and clears
                    // InProcessCount.
                    IdleCount++;
                    if (IdleCount < 10) //cobot may hav async error i experienced 3-4 random value 0 
                    {
                        CobotOperationStatus = CobotOperationState.InProcess;
                    }
                    else
                    {
                        InProcessCount = 0;
                        CobotOperationStatus = CobotOperationState.Idle;
                    }
                }
                CobotLogCategory.Cobot(Logger.Log, string.Format("Cobot Analize in procees {0} , {1},{2},{3}",data[0], InProcessCount, IdleCount, CobotOperationStatus));
                
                    
            }
        }

        /// <summary>
        /// Every byte is cast to char. Letters and digits pass through and anything else becomes
        /// '.', so {65,0} gives "A." as text. Data joins the decimal values without separators, so
        /// the same bytes give "650".
        /// </summary>
        private string TryToFindLetters(byte[] data)
        {
            StringBuilder builder = new StringBuilder();
            StringBuilder dataBuilder = new StringBuilder();
            foreach (byte item in data)
            {
                char tmp = (char)item;
                if(char.IsLetterOrDigit(tmp))
                {
                    builder.Append(tmp);
                }
                else
                {
                    builder.Append('.');
                }
                dataBuilder.Append(item);
            }
            Data = dataBuilder.ToString();
            return builder.ToString();
        }


    }
}
