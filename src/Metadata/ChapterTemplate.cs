/*
 * Chapter templates add no fields and load only what Template loads.
 */
namespace Metadata
{
    [System.Serializable]
    public class ChapterTemplate : Template
    {
    }
}
