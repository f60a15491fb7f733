namespace Daldevel.Core.Graphics
{
    /// <summary>
    /// An image of the program, drawn by the client that shows it.
    /// </summary>
    public interface IImage
    {
        string Name { get; }
    }
}
