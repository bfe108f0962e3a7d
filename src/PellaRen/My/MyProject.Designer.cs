#pragma warning disable CS1591

namespace PellaRen.My {
}
