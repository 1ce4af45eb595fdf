// Stand-in for the Prime31 P31RestKit library: only the namespace, which two files import.
namespace P31RestKit {
	internal static class Placeholder {
	}
}
