// Placeholders of the rooms area: each is replaced by its real class and then deleted from this file.
namespace Data { public class nnn {} }
