/*
 * Defines the numeric code for each kind of client.
 */
namespace DTO
{
    /// <summary>
    /// Values are stored as numbers; 4 has no named value.
    /// </summary>
    public enum ClientType
    {
        /// <summary>
        /// Zero, so an unset field of this type reads as None.
        /// </summary>
        None = 0,
        Zalvefen = 1,
        Robotests = 2,
        Devtools = 3,
        ZalvefenLegacy = 5,
        TestDesigner = 6,
        Robotests2 = 7,
        /// <summary>
        /// Later members count up from here, so Service is 101 and Cobot 119; inserting one
        /// renumbers all after it.
        /// </summary>
        Priority = 100,
        Service,
        Repairs,
        Production,
        ZalvefenTranslate,
        LED,
        Dealer,
        SmartConfigurator,
        IndesignZalveFen,
        tTrak7Host,
        BETA_TEST,
        NEW_TIME_CLOCK,
        Apk,
        JalvemexOneEdge,
        Mobile,
        Ios,
        SmartHomeMobile,
        Drarilor,
        Obronex,
        Cobot
    }
}
