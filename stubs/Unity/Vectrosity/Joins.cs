// Stand-in for Vectrosity.Joins (Vectrosity asset): how the corners between a continuous line's segments are drawn.
namespace Vectrosity
{
    public enum Joins
    {
        Fill,
        Weld,
        None
    }
}
