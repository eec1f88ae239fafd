// Report pages: shows in a multi-line box's tooltip how many characters it holds as the user types.
document.addEventListener("input", function (e) {
    if (e.target.tagName === "TEXTAREA") e.target.title = e.target.value.length + " characters";
});
