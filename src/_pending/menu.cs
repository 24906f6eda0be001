// Placeholders of the menu area: each is replaced by its real class and then deleted from this file.
public class ApiManager {}
public class SessionManager {}
namespace Inventory { public class CareerProgress {} }
public class ooo {}
public class ppp {}
public class sss {}
public class ttt {}
public class uuu {}
public class vvv {}
