// This file is just to throw in global using statements.
global using JetBrains.Annotations;
