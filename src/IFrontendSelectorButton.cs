/// <summary>
/// Marks the components that make up the cells of a shop's scrolling grid, so FrontendUtils can
/// find the cell at the centre of the screen and spring the panel to one.
/// </summary>
public interface IFrontendSelectorButton
{
}
