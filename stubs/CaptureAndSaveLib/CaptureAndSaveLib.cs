// Stand-in of the CaptureAndSaveLib library (asset store): accueil.cs names the namespace, nothing of it is called.
namespace CaptureAndSaveLib
{
}
