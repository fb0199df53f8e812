// Namespaces the app imports and never uses: one empty type each, so that its using lines resolve.
namespace Android.Database { internal class Unused { } }
namespace Android.Graphics.Drawables { internal class Unused { } }
namespace Android.Locations { internal class Unused { } }
namespace Android.Provider { internal class Unused { } }
namespace Android.Support.V4.Util { internal class Unused { } }
namespace Android.Support.V4.View { internal class Unused { } }
namespace Android.Support.V7.View { internal class Unused { } }
namespace Android.Util { internal class Unused { } }
namespace Android.Views.InputMethods { internal class Unused { } }
