/*
 * Declares two enums that name protocol steps, and only StageName is public.
 */
using CommunicationProtocal;


namespace UPSConsoleApplication
{
    enum DisplayState
    {
        SendStates,
        SendAlarm,
        SendMeasurements1,
        SendMeasurements2,
        SendConfiguration,
        SetCommand,
        WriteCommand, ClearData,
        Q1, I, F
    }

    public enum StageName
    {
        /// <summary>
        /// Pinned at 0, so SendByte through CheckCommand take the values 1 to 4.
        /// </summary>
        TestCon=0,
        SendByte,
        ReceiveByte,
        ControlCommand,
        CheckCommand
    }
}
