// Stand-in for the DevExpress root namespace (nothing from it is used beyond the namespace itself).
namespace DevExpress
{
}
