// Placeholders of the dance2 area: each is replaced by its real class and then deleted from this file.
namespace App { public class HitCurve {} }
public class ExtendedBinarySearch {}
public class FFTWindow {}
public class kkkk {}
public class gggg {}
public class UUUU {}
namespace Metadata { public class JudgeSection {} }
public class DD {}
public class h {}
