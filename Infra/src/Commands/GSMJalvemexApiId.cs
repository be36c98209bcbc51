namespace Infra.Commands
{
    /// <summary>
    /// The functions a test command runs on the Jalvemex GSM device, chosen by its ApimessageId:
    /// the value is stored with the test command, so keep the order fixed.
    /// </summary>
    public enum GSMJalvemexApiId
    {
        API_DEVICE_JALVEMEX_GPS_CONFIGURATION = 1,
        API_DEVICE_JALVEMEX_EU_CONFIGURATION,
        API_DEVICE_JALVEMEX_EU_US_REGISTRATION,
        API_DEVICE_JALVEMEX_FILE_UPLOAD,
        API_DEVICE_JALVEMEX_SIM_ID,
        API_DEVICE_JALVEMEX_BOARD_IMEI,
        API_DEVICE_JALVEMEX_CHECK_VERSION,
        API_DEVICE_JALVEMEX_US_CONFIGURATION,
        API_DEVICE_JALVEMEX_EU_US_CONFIGURATION_BY_PERFIX,
        API_DEVICE_JALVEMEX_CHECK_MEX_RETRIES_RANGE,
        API_DEVICE_JALVEMEX_FINISH_GSM_CONFIGURATION,
        API_DEVICE_JALVEMEX_CHECK_SINGNAL_STRENGHT,
    }
}
