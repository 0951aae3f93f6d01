/*
 * Declares two byte-backed enums. UserType numbers account kinds 0 through 7, while UserStatus
 * starts at 1, so its default value 0 matches no member.
 */
namespace DorreZa.Protocol
{
    public enum UserType : byte
    {
        Normal          = 0,
        GameCenter      = 1,
        Facebook        = 2,
        QQ              = 3,
        SinaWeibo       = 4,
        RenRen          = 5,
        Guest           = 6,
        NinetyOne       = 7
        
    }

    public enum UserStatus : byte
    {
        Offline     = 1,
        Playing     = 2,
        Idle        = 3,
        Suspend     = 4,
        
    }
}
