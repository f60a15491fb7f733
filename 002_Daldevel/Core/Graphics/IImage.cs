namespace Core.Graphics
{
    /// <summary>
    /// An image of the core library, drawn by the client that shows it.
    /// </summary>
    public interface IImage
    {
    }
}
