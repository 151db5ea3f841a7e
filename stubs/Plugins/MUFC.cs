// Stand-in for the MUFC plug-in's namespace: colorArray.cs and UIManager.cs name it but call nothing in it.
namespace MUFC { }
