/*
 * Describes an animation file by name, gender, directory and file name. Gender arrives as an int
 * cast to Gender without checks, so unknown values pass through as plain numbers.
 */
namespace Metadata
{
    using System.IO;

    [System.Serializable]
    public class AnimationTemplate : Template
    {
        public string name;
        public Gender gender;
        public string dir;
        public string fileName;

        protected override void _Load(BinaryReader reader)
        {
            base._Load(reader);
            name = reader.ReadString();
            gender = (Gender)reader.ReadInt32();
            dir = reader.ReadString();
            fileName = reader.ReadString();
        }
    }
}
