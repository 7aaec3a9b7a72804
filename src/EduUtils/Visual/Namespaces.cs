// imported by the games; nothing in them is called
namespace EduUtils.Visual.GFX { }
namespace EduUtils.Visual.Progress { }
