// Stand-in for the SimpleJSON library (a JSON reader that Unity projects keep as a plug-in source).
// The compiled files only import its namespace and call nothing of it.
namespace SimpleJSON { }
