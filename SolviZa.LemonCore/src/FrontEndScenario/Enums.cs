		
/*
 * Plain enums for the drag directions and the kinds of front-end screen.
 */
namespace SolviZa.LemonCore.FrontEndScenario
{
	enum TDragStyle
	{
		FreeMovement,
		Horizontal,
		Vertical,
	}
	
    internal enum TScreenType
    {
        Main,
        Graph,
        Options,
        Info,
        Ad,
        Eula,
    }
}
