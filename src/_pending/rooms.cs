// Placeholders of the rooms area: each is replaced by its real class and then deleted from this file.
public class UISyntheticRoot : MBRootBase {}
public class UITigerLotteryDlg : MBDlgBase {}
namespace Data { public class iiii {} }
namespace Data { public class nnn {} }
namespace Framework { class _Placeholder{} }
