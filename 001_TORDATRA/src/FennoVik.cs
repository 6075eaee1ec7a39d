// Imported by SimplePopup and PageView; nothing of it is used, so it stays empty.
namespace FennoVik
{
}
