/*
 * Maps a body and face animation to an effect, with separate male and female effect names, a path
 * and a time. After the base template fields, _Load reads five strings and a float in declaration
 * order, and the data must use the same order.
 */
namespace Metadata
{
    using System.IO;

    [System.Serializable]
    public class AnimationGFXMappingTemplate : Template
    {
        public string body_anim_name;
        public string face_anim_name;
        public string gfx_name_male;
        public string gfx_name_female;
        public string gfx_path;
        public float gfx_time;

        protected override void _Load(BinaryReader reader)
        {
            base._Load(reader);
            body_anim_name = reader.ReadString();
            face_anim_name = reader.ReadString();
            gfx_name_male = reader.ReadString();
            gfx_name_female = reader.ReadString();
            gfx_path = reader.ReadString();
            gfx_time = reader.ReadSingle();
        }
    }
}
