/*
 * Command kinds that Command.Check and Menu.Setup branch on.
 */
namespace Direcscape
{
    public enum Name{
        Task,
        Note,
        Files,
        Directories,
        Drag,
        Draw,
        DiagramMenu,
        NodeMenu,
        None,
        Error
	}
}
