namespace Welrito.Mobile.Model
{
    /// <summary>
    /// The teacher shown for an instrument group: display name and avatar image.
    /// </summary>
    public class TeacherModel
    {
        public string Name { get; set; }

        public string Image { get; set; }
    }
}
