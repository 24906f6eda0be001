// Placeholders of the social area: each is replaced by its real class and then deleted from this file.
namespace SimpleJSON { class _Placeholder{} }
