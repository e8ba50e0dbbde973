// Stand-in for the phone's web view: runs a page as a browser would, its <script src> files from the
// base folder and then its inline scripts, and prints each address the page navigates to.
// node webview.js PAGE.html BASEFOLDER
const fs = require("fs"), path = require("path"), vm = require("vm");
const html = fs.readFileSync(process.argv[2], "utf8"), base = process.argv[3];
const location = {};
Object.defineProperty(location, "href", { set: url => console.log(url) });
const window = { location, Blob, btoa, atob, URL, TextEncoder, TextDecoder, setTimeout, clearTimeout, setInterval, clearInterval, console };
window.window = window.self = window;
vm.createContext(window);
for (const [, src, code] of html.matchAll(/<script(?:\s+src="([^"]*)")?\s*>([\s\S]*?)<\/script>/g))
	vm.runInContext(src ? fs.readFileSync(path.join(base, src), "utf8") : code, window, { filename: src || "page" });
