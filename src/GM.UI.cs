// The namespace the login root imports; none of its types is used by the files here.
namespace GM.UI
{
}
