// Imported by TimeManager; nothing of it is used, so it stays empty.
namespace Localization
{
}
