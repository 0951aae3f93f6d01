// Stand-in for Vectrosity.LineType (Vectrosity asset): how a line's points make segments. Continuous: each point joins the next;
// Discrete: the points pair up, each pair a separate segment.
namespace Vectrosity
{
    public enum LineType
    {
        Continuous,
        Discrete
    }
}
