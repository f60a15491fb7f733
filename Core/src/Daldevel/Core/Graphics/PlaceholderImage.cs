namespace Daldevel.Core.Graphics
{
    /// <summary>
    /// A blank image that stands where the program has no art.
    /// </summary>
    public class PlaceholderImage : IImage
    {
        public PlaceholderImage(string name)
        {
            this.Name = name;
        }

        public string Name { get; }
    }
}
