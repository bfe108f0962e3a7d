namespace PellaRen.My
{
}
