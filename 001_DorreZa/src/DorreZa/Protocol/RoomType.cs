/*
 * Each RoomType value sets a distinct single bit from 1 to 32, so Egypt | Japan gives 10;
 * TypeState numbers its stages 0 through 7.
 */
namespace DorreZa.Protocol
{
    public enum RoomType
    {
        Common          = 1,
        Egypt           = 2,
        Hawaii          = 4,
        Japan           = 8,
        West            = 16,
        China           = 32
    }

    public enum TypeState
    {
        Init            = 0,
        WaitForPlayers  = 1,
        WaitForBlinds   = 2,
        Playing         = 3,
        Showdown        = 4,
        DecideWinners   = 5,
        DistributeMoney = 6,
        End             = 7
    }
}
