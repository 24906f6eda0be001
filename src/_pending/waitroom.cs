// Placeholders of the waitroom area: each is replaced by its real class and then deleted from this file.
public class PlayerSelector {}
