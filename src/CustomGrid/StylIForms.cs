/*
 * Grid layouts: no grids, the left grid only, or both.
 */
namespace CustomGrid
{
    public enum StylIForms
    {
        Grid_0 = 0,
        Grid_1 = 1,
        Grid_2 = 2,
    }
}
