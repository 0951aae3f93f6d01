/*
 * VIPItem numbers its choices 1 through 5, leaving default 0 unnamed.
 */
namespace DorreZa.Protocol
{
    public enum VIPItem
    {
        Days30      = 1,
        Days90      = 2,
        Days180     = 3,
        Days365     = 4,
        Forever     = 5
       
    }
}
