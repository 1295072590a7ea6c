// Engine stand-in: the flattened name 035's property name sets give the engine's nested enum
// LcUResource::SearchDir (the resource directory a file was found in; 0, the user's, is writable).
global using LcUResourceSearchDir = PelvoTor.clr.LcUResource.SearchDir;
